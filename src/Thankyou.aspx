<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Thankyou.aspx.cs" Inherits="TouchBaseWebSite.Thankyou" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <meta name="viewport" content="width=device-width, initial-scale=1" />
    <title>Payment</title>
    <style>body { font-family: Arial, sans-serif; margin: 0 auto; max-width: 640px; padding: 16px; text-align: center; }</style>
</head>
<body>
    <form id="form1" runat="server">
        <div id="div_Done" runat="server" visible="false">
            <h2>Thank you!</h2>
            <p>Your payment has been recorded.</p>
        </div>
        <div id="div_Not_Done" runat="server" visible="false">
            <h2>Payment not recorded</h2>
            <p>We could not record this payment. Please contact your club.</p>
        </div>
        <a id="a_back" runat="server" href="javascript:history.back()">Back</a>
    </form>
</body>
</html>
