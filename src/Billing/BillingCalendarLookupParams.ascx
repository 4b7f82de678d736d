<%@ Control Language="c#" Inherits="Welririx.Billing.BillingCalendarLookupParams" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx.Billing" %>
<wx:DropDownBox id="Moniker" runat="server" />
<wx:EditBox id="CommonDate" runat="server" />
<wx:DropDownBox id="Status" runat="server" />
<wx:EditBox id="BillType" runat="server" />
<wx:EditBox id="MeterReadingCycle" runat="server" />
<wx:EditBox id="MeterReadingRoute" runat="server" />
