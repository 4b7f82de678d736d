<%@ Page Language="c#" Inherits="Welririx.Billing.ManageBillingSetup" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx.Billing" %>
<html>
	<body>
		<form runat="server">
			<wx:NavigationBar id="navBar" runat="server" />
			<wx:GroupArea id="gaSetupMain" runat="server" />
			<wx:UserControlContainer id="uccBillingSetup" runat="server" />
		</form>
	</body>
</html>
