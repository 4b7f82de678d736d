<%@ Control Language="c#" Inherits="Welririx.Billing.ScheduleDateBillRun" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx.Billing" %>
<wx:Grid id="gdScheduleDates" runat="server">
	<wx:GridColumn id="ScheduleDate" runat="server" />
	<wx:GridColumn id="BillingFromDate" runat="server" />
	<wx:GridColumn id="BillingToDate" runat="server" />
</wx:Grid>
