// Stand-in for the Welririx platform (server application, configuration, strings), which is not here:
// only the members the Billing module calls. The config data and strings are the module's own.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Xml;
using System.Xml.Serialization;

namespace Welririx.Core.ServerApplication
{
	public static class ServerApplication
	{
		private static readonly Dictionary<Type, Type> Components = new Dictionary<Type, Type>
		{
			{ typeof(IFeatureSwitchesCollection), typeof(FeatureSwitchesCollection) }
		};

		public static T NewComponent<T>()
		{
			return (T)Activator.CreateInstance(Components[typeof(T)]);
		}
	}

	public static class ConfigContext
	{
		/// <summary>
		/// Reads Config/[name].xml beside the build; its root element names the config class.
		/// </summary>
		public static object GetConfig(string name)
		{
			XmlDocument document = new XmlDocument();
			document.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config", name + ".xml"));
			Type type = typeof(ConfigContext).Assembly.GetTypes().First(t => t.Name == document.DocumentElement.Name);
			return new XmlSerializer(type).Deserialize(new XmlNodeReader(document));
		}
	}

	public static class Strings
	{
		/// <summary>
		/// The module's string by name, its {0}... filled with the arguments.
		/// </summary>
		public static void LoadLocalString(ref string value, object owner, string name, string[] args)
		{
			Assembly assembly = typeof(Strings).Assembly;
			value = string.Format(new ResourceManager(assembly.GetName().Name + ".Strings", assembly).GetString(name), args);
		}
	}
}

namespace Welririx.Core.ConfigurationNew.Derived.Billing
{
	public class BillingConfig
	{
		public BillingConfigElement Config;
	}

	public class BillingConfigElement
	{
		public MenuConfigElement Menu;
	}

	public class MenuConfigElement
	{
		public List<GroupConfigElement> Groups;
	}

	[XmlType("Group")]
	public class GroupConfigElement
	{
		[XmlAttribute] public string Title = "";
		[XmlAttribute] public string IconURL = "";
		public List<MenuItemConfigElement> Items;
	}

	[XmlType("Item")]
	public class MenuItemConfigElement
	{
		[XmlAttribute] public string Title = "";
		[XmlAttribute] public string Moniker = "";
		[XmlAttribute] public string AccessID = "";
	}
}

namespace Welririx.Core.ConfigurationNew.Derived.BatchProcessing
{
	public class BatchProcessingConfig
	{
		public enum UseCalendarType { Billing }

		public TasksConfigElement Tasks;
	}

	public class TasksConfigElement : List<TaskConfigElement>
	{
	}

	[XmlType("Task")]
	public class TaskConfigElement
	{
		[XmlAttribute] public string Name = "";
		[XmlAttribute] public string Moniker = "";
		[XmlAttribute] public int TaskType;
		[XmlAttribute] public bool TaskRepeat;
		[XmlAttribute] public string UccApplet;
		[XmlAttribute] public string License = "";
	}
}
