<%@ Application Codebehind="Global.asax.cs" Inherits="TouchBaseWebSite.Global" Language="C#" %>
