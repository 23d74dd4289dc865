<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="index.aspx.cs" Inherits="TouchBaseWebSite.index" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>TouchBase</title>
</head>
<body>
    <form id="form1" runat="server">
        <h1>TouchBase</h1>
    </form>
</body>
</html>
