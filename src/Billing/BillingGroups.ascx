<%@ Control Language="c#" Inherits="Welririx.Billing.BillingGroups" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx.Billing" %>
<wx:GroupArea id="gaRightSideGroups" runat="server" />
