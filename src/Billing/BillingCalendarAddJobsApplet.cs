using System.Xml.XPath;

using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.Core.ServerApplication;
using Welririx.Core.BatchProcessing;
using Welririx.Core.ConfigurationNew.Derived.BatchProcessing;
using Welririx.Core.DataAccess;
using Welririx.Core.DataAccess.SqlBuilder;

using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.Billing
{
	/// <summary>
	/// Summary description for BillingCalendarAddJobsApplet.
	/// </summary>
	public class BillingCalendarAddJobsApplet : Welririx.Core.BatchProcessing.TaskCalendarAddJobsBaseApplet
	{
        #region Constructor

        /// <summary>
        /// The constructor is empty because all behaviour comes from the base applet plus the two
        /// overrides below.
        /// </summary>
        public BillingCalendarAddJobsApplet()
        {
        }

        #endregion Constructor

        #region Protected Methods
        /// <summary>
        /// Applet call this function to know what the UccCalendarApplet type is 
        /// set to this property.
        /// </summary>
        protected override BatchProcessingConfig.UseCalendarType UseCalendarType
        {
            get
            {
                // The base applet reads this to pick the calendar type it schedules jobs for. Here
                // it is always Billing, the same as the billing job info viewer.
                return BatchProcessingConfig.UseCalendarType.Billing;
            }
        }
        #endregion Protected Methods

        #region Private Methods

        
        /// <summary>
		/// ShowScheduleDates for each logon user
		/// Child Applet will call this function after the User chose a Schedule Task. U should put 
		/// some codes to do more initials things under this function 
		/// ,because this function will be Overridden by Child Applets which inherit this applet.
		/// At least the Schedule Dates can show up in grid properly;
		/// </summary>
		/// <param name="taskName">Task name</param>
		protected override Result ShowScheduleDatesUcc (string taskName)
		{
			Result result = Result.Success;

			// The base call fills the schedule dates grid first. The column changes below only run
			// when that call succeeded.
			result = base.ShowScheduleDatesUcc ( taskName ) ;

			//if user sign on purchase CDR only,then show up the billing from/to date columns.
			if ( result.IsSuccess )
			{
				// Billing from/to columns are shown only for a user with the CDR Billing license
				// and without the Utility Billing license. With both licenses or neither, the
				// columns stay as the base left them.
				if ( !this.CurrentUser.HasPurchasedServerLicense ( "Utility Billing" ) && CurrentUser.HasPurchasedServerLicense ( "CDR Billing" ) )
				{			

					Grid  grid     = FindControl ( SCHEDULE_DATES_GRID ) as Grid ;

					// This is null when the control is missing or is not a Grid. Then no column
					// command is queued and the result is unchanged.
					if ( grid != null )
					{
                        this.Page.AddCommand(new CmdChangeGridColumnVisibility(grid.State.ID, "BillingFromDate", true));
                        this.Page.AddCommand(new CmdChangeGridColumnVisibility(grid.State.ID, "BillingToDate", true));
								
					}

				}
			}
			
			// This is the base result, unchanged by the column step.
			return result ;
		}
        #endregion Private Methods
    }
}
