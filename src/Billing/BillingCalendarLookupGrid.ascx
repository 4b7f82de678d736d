<%@ Control Language="c#" Inherits="Welririx.Billing.BillingCalendarLookupGrid" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx.Billing" %>
<wx:Grid id="gdSearch" runat="server">
	<wx:GridColumn id="Moniker" runat="server" />
	<wx:GridColumn id="CommonDate" runat="server" />
	<wx:GridColumn id="Status" runat="server" />
	<wx:GridColumn id="BillType" runat="server" />
	<wx:GridColumn id="MeterReadingCycle" runat="server" />
	<wx:GridColumn id="MeterReadingRoute" runat="server" />
</wx:Grid>
