<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="DistrictDuesThankyou.aspx.cs" Inherits="TouchBaseWebSite.DistrictDuesThankyou" %>

<!DOCTYPE html>
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server">
    <title>District Dues</title>
    <style>
        body { font-family: Arial, sans-serif; margin: 20px; }
    </style>
</head>
<body>
    <form id="form1" runat="server">
        <div id="div_Done" runat="server">
            <h2>Thank you</h2>
            <p>Your district dues payment has been received.</p>
        </div>
        <div id="div_Not_Done" runat="server">
            <h2>Payment not completed</h2>
            <p>Your district dues payment could not be recorded.</p>
        </div>
        <p><a id="a_back" runat="server" href="~/index.aspx">Back</a></p>
    </form>
</body>
</html>
