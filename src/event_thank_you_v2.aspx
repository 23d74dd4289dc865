<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="event_thank_you_v2.aspx.cs" Inherits="TouchBaseWebSite.event_thank_you_v2" %>

<!DOCTYPE html>
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
    <title>Event registration</title>
    <style>
        body { font-family: Arial, sans-serif; margin: 20px; }
        .box { max-width: 520px; border: 1px solid #ccc; padding: 12px; }
    </style>
</head>
<body>
    <form id="form1" runat="server">
        <div class="box">
            <div id="div_Done" runat="server" visible="false">
                <h2>Thank you!</h2>
                <p>Your payment was received and your event registration is confirmed.</p>
            </div>
            <div id="div_Not_Done" runat="server">
                <h2>Payment not completed</h2>
                <p>We could not confirm a payment for this registration.</p>
            </div>
            <p><a id="a_back" runat="server" href="~/index.aspx">Back</a></p>
        </div>
    </form>
</body>
</html>
