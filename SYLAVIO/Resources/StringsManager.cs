using System;
using System.IO;
using System.Reflection;

using M = SelreFen.Resources.Strings;

namespace SYLAVIO.Resources
{
	public class StringsManager
	{
		#region public static fields

		/// <summary>
		/// Location is a plain file path (CodeBase would be a URI with a "file:" prefix); the
		/// language folder is always the "lang" subfolder beside the executing assembly.
		/// </summary>
		public static readonly string LangRootPath = string.Format(@"{0}\lang",
			Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location));

		#endregion

		#region private static fields

		/// <summary>
		/// Static initializers run in textual order, so LangRootPath must stay declared above this
		/// field or the manager receives null.
		/// </summary>
		private static readonly M.StringResourceManager StrResMgr = new M.StringResourceManager(LangRootPath);

		#endregion

		#region static methods

		public static string GetString(string name) => StrResMgr.GetString(name);

		public static void SetCurrentLanguage(string langName) => StrResMgr.SetCurrentLanguage(langName);

		/// <summary>
		/// Returns an empty string, not null, while no language is active.
		/// </summary>
		public static string GetCurrentLanguage() => StrResMgr.CurrentStringResource != null ? StrResMgr.CurrentStringResource.LangName : string.Empty;

		public static M.StringResource GetCurrentStringResource() => StrResMgr.CurrentStringResource;

		public static M.StringResource LoadStringResourceInfo(string langName) => StrResMgr.LoadStringResourceInfo(langName);

		#endregion

		#region public static properties

		public static bool IsSimplifiedChinese
		{
			get
			{
				// No active language counts as not Simplified Chinese; the "zh-CN" match ignores
				// case.
				if (StrResMgr.CurrentStringResource != null)
					return string.Equals(@"zh-CN", StrResMgr.CurrentStringResource.LangName, StringComparison.OrdinalIgnoreCase);
				else
					return false;
			}
		}

		#endregion
	}
}
