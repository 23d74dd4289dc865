<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="successfully.aspx.cs" Inherits="TouchBaseWebSite.successfully" %>

<!DOCTYPE html>
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server">
    <title>Payment</title>
    <style>
        body { font-family: Arial, sans-serif; margin: 20px; }
        .box { max-width: 520px; border: 1px solid #ccc; padding: 12px; }
    </style>
</head>
<body>
    <form id="form1" runat="server">
        <div id="div_Done" runat="server" class="box" visible="false">
            <h2>Thank you</h2>
            <p>Your payment details have been recorded.</p>
        </div>
        <div id="div_Not_Done" runat="server" class="box" visible="false">
            <h2>Payment not recorded</h2>
            <p>We could not record this payment.</p>
        </div>
        <p><a id="a_back" runat="server" href="index.aspx">Back</a></p>
    </form>
</body>
</html>
