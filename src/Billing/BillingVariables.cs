namespace Welririx.Billing
{
	/// <summary>
	/// Names the billing setup page links to.
	/// </summary>
	public class BillingVariables
	{
		/// <summary>
		/// OnClickLink looks for this moniker in a clicked link's ID. It is also the Applet query
		/// value of the page below.
		/// </summary>
		public const string BILLING_CALENDAR_APPLET = "Welririx.Billing.BillingCalendarLookupApplet";

		/// <summary>
		/// The page that opens the billing calendar in its own window.
		/// </summary>
		public const string BATCH_PROCESSING_ENHANCEMENTS_URL = "BatchProcessingEnhancements.aspx?Applet=" + BILLING_CALENDAR_APPLET;
	}
}
