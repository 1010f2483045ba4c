#pragma warning disable 1591

namespace Evsator
{
	
	/// <summary>
	/// Holder for reference ids.
	/// </summary>
	public class ResourceContainer: Evsator.AndroidResource.IResourceString, Evsator.AndroidResource.IResourceId, Evsator.AndroidResource.IResourceLayout
	{
		
		public int FontAwesomeWarning {
			get {
				return Resource.String.fontawesome_warning;
			}
		}
		
		public int FontAwesomeAngleLeft {
			get {
				return Resource.String.fontawesome_angle_left;
			}
		}
		
		public int ActionBarBack {
			get {
				return Resource.Id.ActionBarBack;
			}
		}
		
		public int CustomToastLayout {
			get {
				return Resource.Id.CustomToastLayout;
			}
		}
		
		public int IconContainer {
			get {
				return Resource.Id.IconContainer;
			}
		}
		
		public int TextToShow {
			get {
				return Resource.Id.TextToShow;
			}
		}
		
		public int FrameLayout {
			get {
				return Resource.Id.FrameLayout;
			}
		}
		
		public int FragmentContainer {
			get {
				return Resource.Id.FragmentContainer;
			}
		}
		
		public int BarcodeRead {
			get {
				return Resource.Layout.barcode_read;
			}
		}
		
		public int ActionBar {
			get {
				return Resource.Layout.action_bar;
			}
		}
		
		public int CustomToast {
			get {
				return Resource.Layout.custom_toast;
			}
		}
		
		public int Web {
			get {
				return Resource.Layout.web;
			}
		}
		
		public int Splash {
			get {
				return Resource.Layout.activity_splash;
			}
		}
	}
}
#pragma warning restore 1591
