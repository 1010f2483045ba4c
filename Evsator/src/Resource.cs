#pragma warning disable 1591

namespace Evsator
{
	public partial class Resource
	{
		public partial class Id
		{
			/// <summary>
			/// FindViewById looks a view up by one of these ids in the current content view and
			/// gives null when no view there has it.
			/// </summary>
			public const int ActionBarBack = 2131230761;
			public const int CustomToastLayout = 2131230816;
			public const int FragmentContainer = 2131230843;
			public const int FrameLayout = 2131230845;
			public const int IconContainer = 2131230852;
			public const int TextToShow = 2131230955;
		}
		
		public partial class Layout
		{
			/// <summary>
			/// SetContentView or LayoutInflater.Inflate takes one of these ids and builds the view
			/// tree described by that layout.
			/// </summary>
			public const int action_bar = 2131427356;
			public const int barcode_read = 2131427357;
			public const int custom_toast = 2131427362;
			public const int activity_splash = 2131427403;
			public const int web = 2131427407;
		}
		
		public partial class String
		{
			/// <summary>
			/// These ids name string resources. GetString, or SetText on a text view, turns one
			/// into the text for the current locale.
			/// </summary>
			public const int fontawesome_angle_left = 2131492897;
			public const int fontawesome_warning = 2131492899;
		}
		
		public partial class Styleable
		{
			/// <summary>
			/// Unlike the ids above, these are fields without an initializer, not constants, so
			/// each one reads as null until something assigns it.
			/// </summary>
			public static int[] ActionBar;
			public static int[] ActionBarLayout;
			public static int[] ActionMenuItemView;
			public static int[] ActionMenuView;
			public static int[] ActionMode;
			public static int[] ActivityChooserView;
			public static int[] AlertDialog;
			public static int[] AnimatedStateListDrawableCompat;
			public static int[] AnimatedStateListDrawableItem;
			public static int[] AnimatedStateListDrawableTransition;
			public static int[] AppBarLayout;
			public static int[] AppBarLayoutStates;
			public static int[] AppBarLayout_Layout;
			public static int[] AppCompatImageView;
			public static int[] AppCompatSeekBar;
			public static int[] AppCompatTextHelper;
			public static int[] AppCompatTextView;
			public static int[] AppCompatTheme;
			public static int[] BottomAppBar;
			public static int[] BottomNavigationView;
			public static int[] BottomSheetBehavior_Layout;
			public static int[] ButtonBarLayout;
			public static int[] CardView;
			public static int[] Chip;
			public static int[] ChipGroup;
			public static int[] CollapsingToolbarLayout;
			public static int[] CollapsingToolbarLayout_Layout;
			public static int[] ColorStateListItem;
			public static int[] CompoundButton;
			public static int[] CoordinatorLayout;
			public static int[] CoordinatorLayout_Layout;
			public static int[] DesignTheme;
			public static int[] DrawerArrowToggle;
			public static int[] FloatingActionButton;
			public static int[] FloatingActionButton_Behavior_Layout;
			public static int[] FlowLayout;
			public static int[] FontFamily;
			public static int[] FontFamilyFont;
			public static int[] ForegroundLinearLayout;
			public static int[] Fragment;
			public static int[] FragmentContainerView;
			public static int[] GradientColor;
			public static int[] GradientColorItem;
			public static int[] ItemsViewRendererTheme;
			public static int[] LinearLayoutCompat;
			public static int[] LinearLayoutCompat_Layout;
			public static int[] ListPopupWindow;
			public static int[] MaterialButton;
			public static int[] MaterialCardView;
			public static int[] MaterialComponentsTheme;
			public static int[] MenuGroup;
			public static int[] MenuItem;
			public static int[] MenuView;
			public static int[] NavigationView;
			public static int[] PopupWindow;
			public static int[] PopupWindowBackgroundState;
			public static int[] RecycleListView;
			public static int[] RecyclerView;
			public static int[] ScrimInsetsFrameLayout;
			public static int[] ScrollingViewBehavior_Layout;
			public static int[] ScrollViewRendererTheme;
			public static int[] SearchView;
			public static int[] Snackbar;
			public static int[] SnackbarLayout;
			public static int[] Spinner;
			public static int[] StateListDrawable;
			public static int[] StateListDrawableItem;
			public static int[] SwitchCompat;
			public static int[] TabItem;
			public static int[] TabLayout;
			public static int[] TextAppearance;
			public static int[] TextInputLayout;
			public static int[] ThemeEnforcement;
			public static int[] Toolbar;
			public static int[] View;
			public static int[] ViewBackgroundHelper;
			public static int[] ViewStubCompat;
		}
	}
}
#pragma warning restore 1591
