namespace Welririx.Billing
{
	/// <summary>
	/// Feature switches of the billing module.
	/// </summary>
	public class BillingFeatureSwitches
	{
		/// <summary>
		/// ManageBillingSetupApplet checks this switch before it shows the "Budget Billing Plan"
		/// link.
		/// </summary>
		public const string BudgetBilling = "BudgetBilling";
	}
}
