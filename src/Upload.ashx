<%@ WebHandler Language="C#" CodeBehind="Upload.ashx.cs" Class="TouchBaseWebSite.Upload" %>
