/*
 * Tests TaskHelper's static look-ups against the batch processing configuration. They cover
 * finding tasks by moniker or name in any case, wildcard search over names, the repeat and UCC
 * applet settings for each task type, building UCC monikers, and splitting a "moniker.type"
 * string. They also cover the inspection and CASS checks, the invalid UCC error result, and
 * look-ups that throw. The expected values depend on the configuration's contents: five tasks in
 * all, two of which share the inspection moniker.
 */
using System;

using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.Core.BatchProcessing;
using Welririx.Core.ConfigurationNew.Derived.BatchProcessing;
using Xunit;

namespace Welririx.Billing.Tests
{
	/// <summary>
	/// TaskHelper's look-ups over the BATCHPROCESSING config.
	/// </summary>
	public class TaskHelperTests
	{
		/// <summary>
		/// This moniker belongs to two tasks: Service Inspection (type 1) and Condition Inspection
		/// (type 2).
		/// </summary>
		private const string INSPECTION = "Welririx.Inspection.InspectionSchedule";

		[Fact]
		public void TasksAreFoundByMonikerAndNameInAnyCase()
		{
			TaskConfigElement task;

			// This overload returns whether the task was found and sets the task through out. On a
			// miss it sets null, as the next asserts check.
			Assert.True(TaskHelper.GetTaskByMoniker("welririx.billing.billrun", out task));
			Assert.Equal("Bill Run", task.Name);
			Assert.False(TaskHelper.GetTaskByMoniker("Welririx.Billing.Nothing", out task));
			Assert.Null(task);
			Assert.Equal("Welririx.Billing.BillRun", TaskHelper.GetTaskByName("bill run").Moniker);
			Assert.Null(TaskHelper.GetTaskByName("Nothing"));
			// The single-argument overload returns null instead of false. For the shared
			// inspection moniker it yields Service Inspection.
			Assert.Equal("Service Inspection", TaskHelper.GetTaskByMoniker(INSPECTION).Name);
			Assert.Null(TaskHelper.GetTaskByMoniker("Welririx.Billing.Nothing"));
			Assert.Equal("Bill Run", TaskHelper.GetTaskNameFromMoniker("Welririx.Billing.BillRun", this));
		}

		[Fact]
		public void WildCardMatchesWholeNamesAndAnEmptySearchMatchesAll()
		{
			// The match runs on whole names, so "%inspection" finds both inspection tasks and
			// returns each one's moniker, while "Inspection" alone finds none. The empty search
			// returns all five.
			Assert.Equal(new[] { INSPECTION, INSPECTION }, TaskHelper.GetTaskByWildCard("%inspection"));
			Assert.Empty(TaskHelper.GetTaskByWildCard("Inspection"));
			Assert.Equal(5, TaskHelper.GetTaskByWildCard("").Count);
		}

		[Fact]
		public void RepeatAndUccAppletFollowTheTaskType()
		{
			// Repeat is set per task type: the inspection moniker repeats for type 2 but not for
			// type 1.
			Assert.True(TaskHelper.GetTaskRepeat("Welririx.Billing.BillRun", "1"));
			Assert.False(TaskHelper.GetTaskRepeat(INSPECTION, "1"));
			Assert.True(TaskHelper.GetTaskRepeat(INSPECTION, "2"));
			Assert.Equal("ScheduleDateBillRun", TaskHelper.GetUccAppletName("Welririx.Billing.BillRun", "1"));
			// BillRun type 2 has no UCC applet, so the result is null and not empty.
			Assert.Null(TaskHelper.GetUccAppletName("Welririx.Billing.BillRun", "2"));
		}

		[Fact]
		public void UccMonikerPrefixesAShortUccAppletKeepsAFullOneAndIsNullWithoutOne()
		{
			// The short applet name "ScheduleDateBillRun" is prefixed with the module passed as
			// the third argument.
			Assert.Equal("Welririx.Billing.ScheduleDateBillRun", TaskHelper.GetUccMoniker("Welririx.Billing.BillRun", "1", "Welririx.Billing"));
			Assert.Equal("Welririx.Core.Notice.ScheduleDateNoticeRun", TaskHelper.GetUccMoniker("Welririx.Core.Notice.NoticeRun", "1", "Welririx.Core.Notice"));
			// A task type with no UCC applet gives null instead of a bare module prefix.
			Assert.Null(TaskHelper.GetUccMoniker("Welririx.Core.Logging.PurgeLogs", "0", "Welririx.Core.Logging"));
		}

		/// <summary>
		/// An empty task type resolves to Condition Inspection, the same task as type 2.
		/// </summary>
		[Theory]
		[InlineData("2", "Condition Inspection")]
		[InlineData("1", "Service Inspection")]
		[InlineData("", "Condition Inspection")]
		public void AvailableTaskNameIsTheTaskOfThatTypeOrTheLastWithTheMoniker(string taskType, string taskName)
		{
			string name;

			Assert.True(TaskHelper.GetAvlTaskName(INSPECTION, taskType, out name).IsSuccess);
			Assert.Equal(taskName, name);
		}

		[Fact]
		public void MonikerTaskTypeSplitsIntoTypeClassAndModule()
		{
			string taskType, monikerClass, moniker;

			// "Welririx.Billing.BillRun.1" splits at its last dot into type "1" and class
			// "Welririx.Billing.BillRun". The class splits again at its last dot, which gives
			// "Welririx.Billing".
			TaskHelper.ExtractInfoFromMonikerTaskType("Welririx.Billing.BillRun.1", out taskType, out monikerClass, out moniker);

			Assert.Equal(new[] { "1", "Welririx.Billing.BillRun", "Welririx.Billing" }, new[] { taskType, monikerClass, moniker });
		}

		[Fact]
		public void InspectionAndCassChecksNeedTheTaskAndOneOfItsTypes()
		{
			// Types 2 and 4 map to source names, while type 5 gives an empty string rather than
			// null.
			Assert.Equal("Condition", TaskHelper.DetermineInspSource("2"));
			Assert.Equal("Feature", TaskHelper.DetermineInspSource("4"));
			Assert.Equal("", TaskHelper.DetermineInspSource("5"));
			Assert.True(TaskHelper.IsInspectionSchedule(INSPECTION + ".4", "4"));
			Assert.False(TaskHelper.IsInspectionSchedule(INSPECTION + ".5", "5"));
			// The group inspection moniker does not count as a plain inspection schedule; it has
			// its own check.
			Assert.False(TaskHelper.IsInspectionSchedule("Welririx.Inspection.GroupInspectionSchedule.1", "1"));
			Assert.True(TaskHelper.IsGroupInspectionSchedule("Welririx.Inspection.GroupInspectionSchedule.1", "1"));
			Assert.True(TaskHelper.IsCassTask("Welririx.Address.CASSSetup.3", "3"));
			Assert.False(TaskHelper.IsCassTask("Welririx.Address.CASSSetup.4", "4"));
		}

		[Fact]
		public void InvalidUccErrorCarriesTheConfigFileError()
		{
			// The error comes back as a failed Result carrying a code and message, not as an
			// exception.
			Result result = TaskHelper.ShowInvalidUCCError(this);

			Assert.False(result.IsSuccess);
			Assert.Equal(4539001L, result.Code);
			Assert.Equal("The batch processing configuration names no schedule date view for this task.", result.Message);
		}

		[Fact]
		public void LookUpsThatNeedTheTaskLicenceOrAKnownMonikerThrowNamingTheTask()
		{
			// This user holds only access id 42270. Each look-up below throws ArgumentException,
			// and the message quotes the name or moniker that was passed in.
			IAccessUser user = new AccessUser(42270);

			Assert.Equal("The task 'Bill Run' does not exist or is not licensed.",
				Assert.Throws<ArgumentException>(() => TaskHelper.GetTaskMoniker("Bill Run", this, user)).Message);
			Assert.Throws<ArgumentException>(() => TaskHelper.GetTaskMonikerWithTaskType("Notice Run", this, user));
			Assert.Throws<ArgumentException>(() => TaskHelper.GetUccMoniker("Bill Run", this, user));
			Assert.Equal("The task 'Welririx.Billing.Nothing' does not exist or is not licensed.",
				Assert.Throws<ArgumentException>(() => TaskHelper.GetTaskNameFromMoniker("Welririx.Billing.Nothing", this)).Message);
		}
	}
}
