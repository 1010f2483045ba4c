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
				return 2131492899;
			}
		}
		
		public int FontAwesomeAngleLeft {
			get {
				return 2131492897;
			}
		}
		
		public int ActionBarBack {
			get {
				return 2131230761;
			}
		}
		
		public int CustomToastLayout {
			get {
				return 2131230816;
			}
		}
		
		public int IconContainer {
			get {
				return 2131230852;
			}
		}
		
		public int TextToShow {
			get {
				return 2131230955;
			}
		}
		
		public int FrameLayout {
			get {
				return 2131230845;
			}
		}
		
		public int FragmentContainer {
			get {
				return 2131230843;
			}
		}
		
		public int BarcodeRead {
			get {
				return 2131427357;
			}
		}
		
		public int ActionBar {
			get {
				return 2131427356;
			}
		}
		
		public int CustomToast {
			get {
				return 2131427362;
			}
		}
		
		public int Web {
			get {
				return 2131427407;
			}
		}
		
		public int Splash {
			get {
				return 2131427403;
			}
		}
	}
}
#pragma warning restore 1591
