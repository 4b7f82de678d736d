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
	/// Info Viewer that displays contents for a Schedule Date.
	/// </summary>
	public class BillingCalendarJobInfoviewerApplet : Welririx.Core.BatchProcessing.TaskCalendarJobInfoviewerBaseApplet
	{
		#region Constructor

		/// <summary>
		/// The constructor is empty because the behaviour comes from the base viewer and the
		/// override below.
		/// </summary>
		public BillingCalendarJobInfoviewerApplet()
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
                // The base info viewer reads this to choose the calendar type whose schedule date
                // contents it shows. It is always Billing here.
                return BatchProcessingConfig.UseCalendarType.Billing;
            }
        }

        #endregion Protected Methods

    }
}
