/*
 * Resolves the app's folders and paths under the platform's MyDocuments folder, caching each in a
 * static field on first read, and holds the current activity and web view for other components.
 * The interface members forward to the statics, so every caller shares one set of values.
 */
using System;
using Android.Webkit;
using Evsator.Controls;
using Evsator.Native;

namespace Evsator
{
	[Component(typeof(IAppInfo))]
	public class AppInfo : IAppInfo
	{
		private static string _shellRoot;
		private static string _dataDirectory;
		private static string _applicationDirectory;
		private static string _packagePath;
		private static string _indexPath;

		/// <summary>
		/// Set outside this class; WebBrowser, PermissionHandler and WebDownloader read it, so it
		/// must hold the live activity before they run.
		/// </summary>
		public static WebActivity CurrentActivity { get; set; }

		public static WebView CurrentWebView { get; set; }

		string IAppInfo.ShellRoot => ShellRoot;

		string IAppInfo.DataDirectory => DataDirectory;

		string IAppInfo.PackagePath => PackagePath;

		string IAppInfo.ApplicationDirectory => ApplicationDirectory;

		string IAppInfo.IndexPath => IndexPath;

		public static string ShellRoot
		{
			get
			{
				// An empty value counts as unset and is looked up again on the next read.
				if (string.IsNullOrEmpty(_shellRoot))
				{
					_shellRoot = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
				}

				return _shellRoot;
			}
		}

		public static string DataDirectory
		{
			get
			{
				if (string.IsNullOrEmpty(_dataDirectory))
				{
					_dataDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
				}

				return _dataDirectory;
			}
		}

		public static string ApplicationDirectory
		{
			get
			{
				if (string.IsNullOrEmpty(_applicationDirectory))
				{
					_applicationDirectory = System.IO.Path.Combine(DataDirectory, "application");
				}

				return _applicationDirectory;
			}
		}

		public static string PackagePath
		{
			get
			{
				if (string.IsNullOrEmpty(_packagePath))
				{
					_packagePath = System.IO.Path.Combine(DataDirectory, "evsator.jpac");
				}

				return _packagePath;
			}
		}

		public static string IndexPath
		{
			get
			{
				if (string.IsNullOrEmpty(_indexPath))
				{
					var path = System.IO.Path.Combine(ApplicationDirectory, "index.html");
					_indexPath = $"file://{path}";
				}

				return _indexPath;
			}
		}
	}
}
