#pragma warning disable 1591

namespace RensaVan {
	
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public class Resource {
		
		static Resource()
		{
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		
		public static void UpdateIdValues() {
			global::Xamarin.InAppBilling.Resource.String.library_name = global::RensaVan.Resource.String.library_name;
		}
		
		public class Array {
			
			// aapt resource value: 0x7f060003
			public const int GenreListArray = 2131099651;
			
			// aapt resource value: 0x7f060004
			public const int LoglineStyleList = 2131099652;
			
			// aapt resource value: 0x7f060002
			public const int addLogline_array = 2131099650;
			
			// aapt resource value: 0x7f060001
			public const int gender_array = 2131099649;
			
			// aapt resource value: 0x7f060005
			public const int genders_array = 2131099653;
			
			// aapt resource value: 0x7f060000
			public const int genres_array = 2131099648;
			
			// aapt resource value: 0x7f060006
			public const int sectionTypes = 2131099654;
			
			static Array() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Array() {
			}
		}
		
		public class Attribute {
			
			static Attribute() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Attribute() {
			}
		}
		
		public class Color {
			
			// aapt resource value: 0x7f050002
			public const int act_break_brown = 2131034114;
			
			// aapt resource value: 0x7f050004
			public const int attachment_color4 = 2131034116;
			
			// aapt resource value: 0x7f050005
			public const int darkGray = 2131034117;
			
			// aapt resource value: 0x7f050006
			public const int darker_yellow = 2131034118;
			
			// aapt resource value: 0x7f050007
			public const int icon_bver_green = 2131034119;
			
			// aapt resource value: 0x7f050008
			public const int my_list_background = 2131034120;
			
			// aapt resource value: 0x7f050003
			public const int stc_gray = 2131034115;
			
			// aapt resource value: 0x7f050000
			public const int stc_orange = 2131034112;
			
			// aapt resource value: 0x7f050001
			public const int stc_orange_lite = 2131034113;
			
			static Color() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Color() {
			}
		}
		
		public class Drawable {
			
			// aapt resource value: 0x7f020000
			public const int Add = 2130837504;
			
			// aapt resource value: 0x7f020001
			public const int AddSmall = 2130837505;
			
			// aapt resource value: 0x7f020002
			public const int AddSmallWhite = 2130837506;
			
			// aapt resource value: 0x7f020003
			public const int alertround = 2130837507;
			
			// aapt resource value: 0x7f020004
			public const int alertroundinside = 2130837508;
			
			// aapt resource value: 0x7f02005c
			public const int arrow_down = 2130837596;
			
			// aapt resource value: 0x7f02005d
			public const int arrow_up = 2130837597;
			
			// aapt resource value: 0x7f020005
			public const int ArrowRight = 2130837509;
			
			// aapt resource value: 0x7f02005e
			public const int attachment_view_detail = 2130837598;
			
			// aapt resource value: 0x7f02005f
			public const int attachment_view_list = 2130837599;
			
			// aapt resource value: 0x7f020060
			public const int attachments = 2130837600;
			
			// aapt resource value: 0x7f020061
			public const int background_list_view = 2130837601;
			
			// aapt resource value: 0x7f020062
			public const int beatsheet = 2130837602;
			
			// aapt resource value: 0x7f020063
			public const int BeatSheetPreview = 2130837603;
			
			// aapt resource value: 0x7f020064
			public const int bk_beat = 2130837604;
			
			// aapt resource value: 0x7f020006
			public const int blue_button = 2130837510;
			
			// aapt resource value: 0x7f020065
			public const int btnScriptPageClicked = 2130837605;
			
			// aapt resource value: 0x7f020007
			public const int button_orange = 2130837511;
			
			// aapt resource value: 0x7f020008
			public const int button_white = 2130837512;
			
			// aapt resource value: 0x7f020009
			public const int Calendar = 2130837513;
			
			// aapt resource value: 0x7f020066
			public const int card_background = 2130837606;
			
			// aapt resource value: 0x7f020067
			public const int card_boarder = 2130837607;
			
			// aapt resource value: 0x7f02000a
			public const int cat = 2130837514;
			
			// aapt resource value: 0x7f020068
			public const int char_icon = 2130837608;
			
			// aapt resource value: 0x7f020069
			public const int CharacterPortraitIcon = 2130837609;
			
			// aapt resource value: 0x7f02006a
			public const int characters = 2130837610;
			
			// aapt resource value: 0x7f02006b
			public const int CharactersListButton = 2130837611;
			
			// aapt resource value: 0x7f02000b
			public const int Checkmark = 2130837515;
			
			// aapt resource value: 0x7f02000c
			public const int Clock = 2130837516;
			
			// aapt resource value: 0x7f02000d
			public const int Cloud = 2130837517;
			
			// aapt resource value: 0x7f02000e
			public const int ColorCode = 2130837518;
			
			// aapt resource value: 0x7f02000f
			public const int ColorCodeBorder = 2130837519;
			
			// aapt resource value: 0x7f02006c
			public const int colorcodes = 2130837612;
			
			// aapt resource value: 0x7f020010
			public const int cork_repeating_02 = 2130837520;
			
			// aapt resource value: 0x7f02006d
			public const int CorkBoardPreview = 2130837613;
			
			// aapt resource value: 0x7f02006e
			public const int dashboard_background = 2130837614;
			
			// aapt resource value: 0x7f020011
			public const int exit_button = 2130837521;
			
			// aapt resource value: 0x7f02006f
			public const int FieldsPreview = 2130837615;
			
			// aapt resource value: 0x7f020012
			public const int file_pdf = 2130837522;
			
			// aapt resource value: 0x7f020013
			public const int Filter = 2130837523;
			
			// aapt resource value: 0x7f020014
			public const int GenericCharacter = 2130837524;
			
			// aapt resource value: 0x7f020015
			public const int GenericLocation = 2130837525;
			
			// aapt resource value: 0x7f020070
			public const int greenlight = 2130837616;
			
			// aapt resource value: 0x7f020071
			public const int guy = 2130837617;
			
			// aapt resource value: 0x7f020072
			public const int ic_person_white = 2130837618;
			
			// aapt resource value: 0x7f020016
			public const int Icon = 2130837526;
			
			// aapt resource value: 0x7f020017
			public const int Icon72 = 2130837527;
			
			// aapt resource value: 0x7f020018
			public const int icon_attachments = 2130837528;
			
			// aapt resource value: 0x7f020019
			public const int icon_attachments_gray = 2130837529;
			
			// aapt resource value: 0x7f02001a
			public const int icon_attachments_tab = 2130837530;
			
			// aapt resource value: 0x7f02001b
			public const int icon_beats = 2130837531;
			
			// aapt resource value: 0x7f02001c
			public const int icon_beats_gray = 2130837532;
			
			// aapt resource value: 0x7f02001d
			public const int icon_beats_tab = 2130837533;
			
			// aapt resource value: 0x7f02001e
			public const int icon_board = 2130837534;
			
			// aapt resource value: 0x7f02001f
			public const int icon_board_gray = 2130837535;
			
			// aapt resource value: 0x7f020020
			public const int icon_board_tab = 2130837536;
			
			// aapt resource value: 0x7f020021
			public const int icon_characters = 2130837537;
			
			// aapt resource value: 0x7f020022
			public const int icon_characters_gray = 2130837538;
			
			// aapt resource value: 0x7f020023
			public const int icon_characters_tab = 2130837539;
			
			// aapt resource value: 0x7f020024
			public const int icon_colorCodes = 2130837540;
			
			// aapt resource value: 0x7f020025
			public const int icon_colorCodes_gray = 2130837541;
			
			// aapt resource value: 0x7f020026
			public const int icon_colorCodes_tab = 2130837542;
			
			// aapt resource value: 0x7f020027
			public const int icon_greenlight = 2130837543;
			
			// aapt resource value: 0x7f020028
			public const int icon_greenlight_gray = 2130837544;
			
			// aapt resource value: 0x7f020029
			public const int icon_greenlight_tab = 2130837545;
			
			// aapt resource value: 0x7f02002a
			public const int icon_litterbox = 2130837546;
			
			// aapt resource value: 0x7f02002b
			public const int icon_litterbox_gray = 2130837547;
			
			// aapt resource value: 0x7f02002c
			public const int icon_litterbox_tab = 2130837548;
			
			// aapt resource value: 0x7f02002d
			public const int icon_locations = 2130837549;
			
			// aapt resource value: 0x7f02002e
			public const int icon_locations_gray = 2130837550;
			
			// aapt resource value: 0x7f02002f
			public const int icon_locations_tab = 2130837551;
			
			// aapt resource value: 0x7f020030
			public const int icon_notes = 2130837552;
			
			// aapt resource value: 0x7f020031
			public const int icon_notes_gray = 2130837553;
			
			// aapt resource value: 0x7f020032
			public const int icon_notes_tab = 2130837554;
			
			// aapt resource value: 0x7f020033
			public const int icon_payoffs = 2130837555;
			
			// aapt resource value: 0x7f020034
			public const int icon_payoffs_gray = 2130837556;
			
			// aapt resource value: 0x7f020035
			public const int icon_payoffs_tab = 2130837557;
			
			// aapt resource value: 0x7f020036
			public const int icon_setups = 2130837558;
			
			// aapt resource value: 0x7f020037
			public const int icon_setups_gray = 2130837559;
			
			// aapt resource value: 0x7f020038
			public const int icon_setups_tab = 2130837560;
			
			// aapt resource value: 0x7f020039
			public const int icon_title = 2130837561;
			
			// aapt resource value: 0x7f02003a
			public const int icon_title_gray = 2130837562;
			
			// aapt resource value: 0x7f02003b
			public const int icon_title_tab = 2130837563;
			
			// aapt resource value: 0x7f020073
			public const int icon_view_outline = 2130837619;
			
			// aapt resource value: 0x7f020074
			public const int journal = 2130837620;
			
			// aapt resource value: 0x7f02003c
			public const int layout_cork_bg = 2130837564;
			
			// aapt resource value: 0x7f02003d
			public const int layout_orange_bg = 2130837565;
			
			// aapt resource value: 0x7f020075
			public const int ListIcon = 2130837621;
			
			// aapt resource value: 0x7f02003e
			public const int ListSmall = 2130837566;
			
			// aapt resource value: 0x7f02003f
			public const int ListSmallWhite = 2130837567;
			
			// aapt resource value: 0x7f020076
			public const int litterbox = 2130837622;
			
			// aapt resource value: 0x7f020077
			public const int locationcard = 2130837623;
			
			// aapt resource value: 0x7f020040
			public const int LocationIcon = 2130837568;
			
			// aapt resource value: 0x7f020078
			public const int locations = 2130837624;
			
			// aapt resource value: 0x7f020041
			public const int Logline = 2130837569;
			
			// aapt resource value: 0x7f020042
			public const int Loglines = 2130837570;
			
			// aapt resource value: 0x7f020043
			public const int mini_card_orange_next = 2130837571;
			
			// aapt resource value: 0x7f020044
			public const int mini_card_orange_previous = 2130837572;
			
			// aapt resource value: 0x7f020045
			public const int mini_scenecard_next = 2130837573;
			
			// aapt resource value: 0x7f020046
			public const int mini_scenecard_previous = 2130837574;
			
			// aapt resource value: 0x7f020079
			public const int no_image = 2130837625;
			
			// aapt resource value: 0x7f02007a
			public const int note = 2130837626;
			
			// aapt resource value: 0x7f02007b
			public const int OlympusCatManual = 2130837627;
			
			// aapt resource value: 0x7f02007c
			public const int picture = 2130837628;
			
			// aapt resource value: 0x7f02007d
			public const int placeholder = 2130837629;
			
			// aapt resource value: 0x7f020047
			public const int PrimaryImage = 2130837575;
			
			// aapt resource value: 0x7f020048
			public const int PrimaryImageIndicator = 2130837576;
			
			// aapt resource value: 0x7f020049
			public const int ProgressLogoStep1 = 2130837577;
			
			// aapt resource value: 0x7f02004a
			public const int ProgressLogoStep2 = 2130837578;
			
			// aapt resource value: 0x7f02004b
			public const int ProgressLogoStep3 = 2130837579;
			
			// aapt resource value: 0x7f02004c
			public const int Rearrange = 2130837580;
			
			// aapt resource value: 0x7f02004d
			public const int RoundedColorCode = 2130837581;
			
			// aapt resource value: 0x7f02004e
			public const int RoundedListViewBlackBorder = 2130837582;
			
			// aapt resource value: 0x7f02004f
			public const int RoundedListViewWhite = 2130837583;
			
			// aapt resource value: 0x7f020050
			public const int scene_card_layout = 2130837584;
			
			// aapt resource value: 0x7f02007e
			public const int scenecardsonboard = 2130837630;
			
			// aapt resource value: 0x7f02007f
			public const int scenelocations = 2130837631;
			
			// aapt resource value: 0x7f020080
			public const int scenepayoffs = 2130837632;
			
			// aapt resource value: 0x7f020081
			public const int scenesetups = 2130837633;
			
			// aapt resource value: 0x7f020082
			public const int ScenesLargeIcon = 2130837634;
			
			// aapt resource value: 0x7f020051
			public const int ShareFile = 2130837585;
			
			// aapt resource value: 0x7f020052
			public const int ShareReport = 2130837586;
			
			// aapt resource value: 0x7f020053
			public const int ShareScript = 2130837587;
			
			// aapt resource value: 0x7f020083
			public const int snaphot = 2130837635;
			
			// aapt resource value: 0x7f020054
			public const int SquareButton = 2130837588;
			
			// aapt resource value: 0x7f020084
			public const int SwitchDown = 2130837636;
			
			// aapt resource value: 0x7f020085
			public const int SwitchUp = 2130837637;
			
			// aapt resource value: 0x7f020086
			public const int Thumbnail = 2130837638;
			
			// aapt resource value: 0x7f020087
			public const int titlelogline = 2130837639;
			
			// aapt resource value: 0x7f020055
			public const int toolbar_button_orange = 2130837589;
			
			// aapt resource value: 0x7f020056
			public const int toolbar_layout = 2130837590;
			
			// aapt resource value: 0x7f020057
			public const int TrashSmall = 2130837591;
			
			// aapt resource value: 0x7f020058
			public const int TrashSmallWhite = 2130837592;
			
			// aapt resource value: 0x7f020088
			public const int view_icon = 2130837640;
			
			// aapt resource value: 0x7f020089
			public const int wallet = 2130837641;
			
			// aapt resource value: 0x7f020059
			public const int Whitecloud = 2130837593;
			
			// aapt resource value: 0x7f02008a
			public const int xicon = 2130837642;
			
			// aapt resource value: 0x7f02005a
			public const int zoomout = 2130837594;
			
			// aapt resource value: 0x7f02005b
			public const int zoomout_white = 2130837595;
			
			static Drawable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable() {
			}
		}
		
		public class Id {
			
			// aapt resource value: 0x7f08017c
			public const int CancelButton = 2131231100;
			
			// aapt resource value: 0x7f08000e
			public const int ExitBtn = 2131230734;
			
			// aapt resource value: 0x7f08017d
			public const int ItemDetail = 2131231101;
			
			// aapt resource value: 0x7f08017e
			public const int ItemImage = 2131231102;
			
			// aapt resource value: 0x7f08017f
			public const int ItemText = 2131231103;
			
			// aapt resource value: 0x7f080122
			public const int MyButton = 2131231010;
			
			// aapt resource value: 0x7f08000c
			public const int PlayBtn = 2131230732;
			
			// aapt resource value: 0x7f080180
			public const int ProjectNameTextBox = 2131231104;
			
			// aapt resource value: 0x7f080181
			public const int SaveButton = 2131231105;
			
			// aapt resource value: 0x7f080182
			public const int _BoardCardAttachmentCellDescriptionImageView = 2131231106;
			
			// aapt resource value: 0x7f080183
			public const int _BoardCardAttachmentCellDescriptionLabel = 2131231107;
			
			// aapt resource value: 0x7f080184
			public const int _BoardCardAttachmentCellDescriptionTextGoToButton = 2131231108;
			
			// aapt resource value: 0x7f080185
			public const int _BoardCardAttachmentCellImageView = 2131231109;
			
			// aapt resource value: 0x7f080186
			public const int _BoardCardAttachmentCellLinkedAttachmentImageView = 2131231110;
			
			// aapt resource value: 0x7f080187
			public const int _BoardCardAttachmentCellMainTextGoToButton = 2131231111;
			
			// aapt resource value: 0x7f080188
			public const int _BoardCardAttachmentCellSubTextGoToButton = 2131231112;
			
			// aapt resource value: 0x7f080189
			public const int _BoardCardAttachmentCellTitleText = 2131231113;
			
			// aapt resource value: 0x7f08018a
			public const int _BoardCardSetupCellMainTextGoToButton = 2131231114;
			
			// aapt resource value: 0x7f08018b
			public const int _BoardCardSetupCellMainTextTextView = 2131231115;
			
			// aapt resource value: 0x7f08018c
			public const int _BoardCardSetupCellSubTextGoToButton = 2131231116;
			
			// aapt resource value: 0x7f08018d
			public const int _BoardCardSetupCellSubTextTextView = 2131231117;
			
			// aapt resource value: 0x7f08018e
			public const int _SplitBeatThumbNailCellImageView = 2131231118;
			
			// aapt resource value: 0x7f08018f
			public const int _SplitBeatThumbNailCellTitleText = 2131231119;
			
			// aapt resource value: 0x7f080190
			public const int _StructureActsListCellTitleText = 2131231120;
			
			// aapt resource value: 0x7f080191
			public const int _StructureScenesSequencesCellTitleText = 2131231121;
			
			// aapt resource value: 0x7f080192
			public const int acceptSuggestionImageButton = 2131231122;
			
			// aapt resource value: 0x7f080193
			public const int ataudioButton = 2131231123;
			
			// aapt resource value: 0x7f080194
			public const int atcameraButton = 2131231124;
			
			// aapt resource value: 0x7f080195
			public const int atcancelButton = 2131231125;
			
			// aapt resource value: 0x7f080196
			public const int atpictureButton = 2131231126;
			
			// aapt resource value: 0x7f080197
			public const int attachmentImage = 2131231127;
			
			// aapt resource value: 0x7f080198
			public const int attachmentListViewLayout = 2131231128;
			
			// aapt resource value: 0x7f080199
			public const int btnCamera = 2131231129;
			
			// aapt resource value: 0x7f08019a
			public const int btnCancelPicker = 2131231130;
			
			// aapt resource value: 0x7f08019b
			public const int btnDocument = 2131231131;
			
			// aapt resource value: 0x7f08019c
			public const int btnFromAlbum = 2131231132;
			
			// aapt resource value: 0x7f08019d
			public const int btnFromCamera = 2131231133;
			
			// aapt resource value: 0x7f08019e
			public const int btnGallery = 2131231134;
			
			// aapt resource value: 0x7f08019f
			public const int btnLibrary = 2131231135;
			
			// aapt resource value: 0x7f0801a0
			public const int btnPicture = 2131231136;
			
			// aapt resource value: 0x7f0801a1
			public const int btnSavePhoto = 2131231137;
			
			// aapt resource value: 0x7f0801a2
			public const int btn_Delete = 2131231138;
			
			// aapt resource value: 0x7f0801a3
			public const int btn_Edit = 2131231139;
			
			// aapt resource value: 0x7f0801a4
			public const int cancelSuggestionImageButton = 2131231140;
			
			// aapt resource value: 0x7f0801a5
			public const int cardPayoff = 2131231141;
			
			// aapt resource value: 0x7f0801a6
			public const int cardSetup = 2131231142;
			
			// aapt resource value: 0x7f0801a7
			public const int charListCheckMark = 2131231143;
			
			// aapt resource value: 0x7f0801a8
			public const int charListDeleteButton = 2131231144;
			
			// aapt resource value: 0x7f0801a9
			public const int charListDescription = 2131231145;
			
			// aapt resource value: 0x7f0801aa
			public const int charListImage = 2131231146;
			
			// aapt resource value: 0x7f0801ab
			public const int charListSortButton = 2131231147;
			
			// aapt resource value: 0x7f0801ac
			public const int charListSortSequence = 2131231148;
			
			// aapt resource value: 0x7f0801ad
			public const int charListTitle = 2131231149;
			
			// aapt resource value: 0x7f08004e
			public const int chkOptionalBadGuys = 2131230798;
			
			// aapt resource value: 0x7f080048
			public const int chkOptionalDebate = 2131230792;
			
			// aapt resource value: 0x7f080051
			public const int chkOptionalFivePoint = 2131230801;
			
			// aapt resource value: 0x7f08004b
			public const int chkOptionalFun = 2131230795;
			
			// aapt resource value: 0x7f080045
			public const int chkOptionalSetup = 2131230789;
			
			// aapt resource value: 0x7f080092
			public const int chkShowAllAttachments = 2131230866;
			
			// aapt resource value: 0x7f0800cf
			public const int chkShowAllCharacterAttachments = 2131230927;
			
			// aapt resource value: 0x7f080080
			public const int chkShowAllCharacters = 2131230848;
			
			// aapt resource value: 0x7f08011a
			public const int chkShowAllLocationAttachments = 2131231002;
			
			// aapt resource value: 0x7f08008c
			public const int chkShowAllPayoffs = 2131230860;
			
			// aapt resource value: 0x7f080086
			public const int chkShowAllSetups = 2131230854;
			
			// aapt resource value: 0x7f0800aa
			public const int cmbGender = 2131230890;
			
			// aapt resource value: 0x7f080173
			public const int cmbGenre = 2131231091;
			
			// aapt resource value: 0x7f0801ae
			public const int cmdAdd = 2131231150;
			
			// aapt resource value: 0x7f080091
			public const int cmdAddAttachment = 2131230865;
			
			// aapt resource value: 0x7f08001d
			public const int cmdAddAttachments = 2131230749;
			
			// aapt resource value: 0x7f08007f
			public const int cmdAddCharacter = 2131230847;
			
			// aapt resource value: 0x7f0800ce
			public const int cmdAddCharacterAttachment = 2131230926;
			
			// aapt resource value: 0x7f0800a0
			public const int cmdAddCharacters = 2131230880;
			
			// aapt resource value: 0x7f0800e7
			public const int cmdAddColorCode = 2131230951;
			
			// aapt resource value: 0x7f080119
			public const int cmdAddLocationAttachment = 2131231001;
			
			// aapt resource value: 0x7f080110
			public const int cmdAddLocations = 2131230992;
			
			// aapt resource value: 0x7f080120
			public const int cmdAddLogline = 2131231008;
			
			// aapt resource value: 0x7f080126
			public const int cmdAddNotes = 2131231014;
			
			// aapt resource value: 0x7f08008b
			public const int cmdAddPayoff = 2131230859;
			
			// aapt resource value: 0x7f080137
			public const int cmdAddProject = 2131231031;
			
			// aapt resource value: 0x7f08003c
			public const int cmdAddSceneCards = 2131230780;
			
			// aapt resource value: 0x7f080085
			public const int cmdAddSetup = 2131230853;
			
			// aapt resource value: 0x7f080140
			public const int cmdAddSetups = 2131231040;
			
			// aapt resource value: 0x7f0801af
			public const int cmdAdvice = 2131231151;
			
			// aapt resource value: 0x7f08002f
			public const int cmdAdviceBeats = 2131230767;
			
			// aapt resource value: 0x7f0800a2
			public const int cmdAdviceCharacters = 2131230882;
			
			// aapt resource value: 0x7f080066
			public const int cmdAdviceConflict = 2131230822;
			
			// aapt resource value: 0x7f080062
			public const int cmdAdviceEmotionalChange = 2131230818;
			
			// aapt resource value: 0x7f080138
			public const int cmdAdviceGeneral = 2131231032;
			
			// aapt resource value: 0x7f080171
			public const int cmdAdviceGenre = 2131231089;
			
			// aapt resource value: 0x7f080112
			public const int cmdAdviceLocations = 2131230994;
			
			// aapt resource value: 0x7f080175
			public const int cmdAdviceLogline = 2131231093;
			
			// aapt resource value: 0x7f08004d
			public const int cmdAdviceOptionalBadGuys = 2131230797;
			
			// aapt resource value: 0x7f080047
			public const int cmdAdviceOptionalDebate = 2131230791;
			
			// aapt resource value: 0x7f080050
			public const int cmdAdviceOptionalFivePoint = 2131230800;
			
			// aapt resource value: 0x7f08004a
			public const int cmdAdviceOptionalFun = 2131230794;
			
			// aapt resource value: 0x7f080044
			public const int cmdAdviceOptionalSetup = 2131230788;
			
			// aapt resource value: 0x7f080040
			public const int cmdAdviceSceneCards = 2131230784;
			
			// aapt resource value: 0x7f0801b0
			public const int cmdAdviceSetup = 2131231152;
			
			// aapt resource value: 0x7f080142
			public const int cmdAdviceSetups = 2131231042;
			
			// aapt resource value: 0x7f080170
			public const int cmdAdviceTitle = 2131231088;
			
			// aapt resource value: 0x7f0801b1
			public const int cmdAttachPhoto = 2131231153;
			
			// aapt resource value: 0x7f0801b2
			public const int cmdAttachmentDone = 2131231154;
			
			// aapt resource value: 0x7f080001
			public const int cmdCamera = 2131230721;
			
			// aapt resource value: 0x7f08001b
			public const int cmdCancel = 2131230747;
			
			// aapt resource value: 0x7f080004
			public const int cmdCancelAttachmentType = 2131230724;
			
			// aapt resource value: 0x7f0800ed
			public const int cmdCancelColorCodePicker = 2131230957;
			
			// aapt resource value: 0x7f0801b3
			public const int cmdCancelColorPicker = 2131231155;
			
			// aapt resource value: 0x7f080100
			public const int cmdCancelFiltering = 2131230976;
			
			// aapt resource value: 0x7f080163
			public const int cmdCancelLinkToScene = 2131231075;
			
			// aapt resource value: 0x7f080008
			public const int cmdCancelNewProject = 2131230728;
			
			// aapt resource value: 0x7f0801b4
			public const int cmdCancelSelectPayoff = 2131231156;
			
			// aapt resource value: 0x7f0801b5
			public const int cmdCancelSelectSceneCard = 2131231157;
			
			// aapt resource value: 0x7f0801b6
			public const int cmdCancelSelectSetup = 2131231158;
			
			// aapt resource value: 0x7f080167
			public const int cmdCancelSelectSub = 2131231079;
			
			// aapt resource value: 0x7f0801b7
			public const int cmdChooseFromExisting = 2131231159;
			
			// aapt resource value: 0x7f0800ee
			public const int cmdClear = 2131230958;
			
			// aapt resource value: 0x7f0801b8
			public const int cmdClose = 2131231160;
			
			// aapt resource value: 0x7f080011
			public const int cmdColor1 = 2131230737;
			
			// aapt resource value: 0x7f08001a
			public const int cmdColor10 = 2131230746;
			
			// aapt resource value: 0x7f080012
			public const int cmdColor2 = 2131230738;
			
			// aapt resource value: 0x7f080013
			public const int cmdColor3 = 2131230739;
			
			// aapt resource value: 0x7f080014
			public const int cmdColor4 = 2131230740;
			
			// aapt resource value: 0x7f080015
			public const int cmdColor5 = 2131230741;
			
			// aapt resource value: 0x7f080016
			public const int cmdColor6 = 2131230742;
			
			// aapt resource value: 0x7f080017
			public const int cmdColor7 = 2131230743;
			
			// aapt resource value: 0x7f080018
			public const int cmdColor8 = 2131230744;
			
			// aapt resource value: 0x7f080019
			public const int cmdColor9 = 2131230745;
			
			// aapt resource value: 0x7f08001f
			public const int cmdColorCode = 2131230751;
			
			// aapt resource value: 0x7f0801b9
			public const int cmdConflictAdvice = 2131231161;
			
			// aapt resource value: 0x7f0801ba
			public const int cmdDelete = 2131231162;
			
			// aapt resource value: 0x7f080177
			public const int cmdDeleteLogline = 2131231095;
			
			// aapt resource value: 0x7f0801bb
			public const int cmdDeletePayoffScene = 2131231163;
			
			// aapt resource value: 0x7f08016e
			public const int cmdDeleteProject = 2131231086;
			
			// aapt resource value: 0x7f0801bc
			public const int cmdDeleteSetup = 2131231164;
			
			// aapt resource value: 0x7f0801bd
			public const int cmdDeleteSetupScene = 2131231165;
			
			// aapt resource value: 0x7f08009e
			public const int cmdDone = 2131230878;
			
			// aapt resource value: 0x7f0801be
			public const int cmdDown = 2131231166;
			
			// aapt resource value: 0x7f080064
			public const int cmdEmotionalChange = 2131230820;
			
			// aapt resource value: 0x7f0801bf
			public const int cmdEmotionalChangeAdvice = 2131231167;
			
			// aapt resource value: 0x7f080075
			public const int cmdEndDate = 2131230837;
			
			// aapt resource value: 0x7f080079
			public const int cmdEndTime = 2131230841;
			
			// aapt resource value: 0x7f080003
			public const int cmdFiles = 2131230723;
			
			// aapt resource value: 0x7f08003e
			public const int cmdFilter = 2131230782;
			
			// aapt resource value: 0x7f0801c0
			public const int cmdGenreAdvice = 2131231168;
			
			// aapt resource value: 0x7f0801c1
			public const int cmdGoToAttachment = 2131231169;
			
			// aapt resource value: 0x7f0801c2
			public const int cmdGoToDescription = 2131231170;
			
			// aapt resource value: 0x7f0801c3
			public const int cmdGoToPayoffScene = 2131231171;
			
			// aapt resource value: 0x7f0801c4
			public const int cmdGoToSetupScene = 2131231172;
			
			// aapt resource value: 0x7f0801c5
			public const int cmdGotoPayoffScene = 2131231173;
			
			// aapt resource value: 0x7f0801c6
			public const int cmdGotoSetupScene = 2131231174;
			
			// aapt resource value: 0x7f0801c7
			public const int cmdHelp = 2131231175;
			
			// aapt resource value: 0x7f080148
			public const int cmdLinkMainToScene = 2131231048;
			
			// aapt resource value: 0x7f080153
			public const int cmdLinkMainToSub = 2131231059;
			
			// aapt resource value: 0x7f080156
			public const int cmdLinkSubToScene = 2131231062;
			
			// aapt resource value: 0x7f0801c8
			public const int cmdLinkToPayoff = 2131231176;
			
			// aapt resource value: 0x7f0801c9
			public const int cmdLinkToSetup = 2131231177;
			
			// aapt resource value: 0x7f08001e
			public const int cmdListAttachments = 2131230750;
			
			// aapt resource value: 0x7f0800a1
			public const int cmdListCharacters = 2131230881;
			
			// aapt resource value: 0x7f080111
			public const int cmdListLocations = 2131230993;
			
			// aapt resource value: 0x7f080127
			public const int cmdListNotes = 2131231015;
			
			// aapt resource value: 0x7f08003d
			public const int cmdListSceneCards = 2131230781;
			
			// aapt resource value: 0x7f080141
			public const int cmdListSetups = 2131231041;
			
			// aapt resource value: 0x7f08006a
			public const int cmdLocation = 2131230826;
			
			// aapt resource value: 0x7f0801ca
			public const int cmdLocationGoTo = 2131231178;
			
			// aapt resource value: 0x7f0801cb
			public const int cmdLocationGoToDescription = 2131231179;
			
			// aapt resource value: 0x7f0801cc
			public const int cmdLocationPrimaryImage = 2131231180;
			
			// aapt resource value: 0x7f0801cd
			public const int cmdLoglineAdvice = 2131231181;
			
			// aapt resource value: 0x7f080176
			public const int cmdLoglines = 2131231094;
			
			// aapt resource value: 0x7f08014c
			public const int cmdMainRemoveScene = 2131231052;
			
			// aapt resource value: 0x7f080151
			public const int cmdMainRemoveSub = 2131231057;
			
			// aapt resource value: 0x7f08024b
			public const int cmdNext = 2131231307;
			
			// aapt resource value: 0x7f08024d
			public const int cmdNextLocation = 2131231309;
			
			// aapt resource value: 0x7f0801ce
			public const int cmdOptionalProceed = 2131231182;
			
			// aapt resource value: 0x7f0801cf
			public const int cmdPayoffLinkToScene = 2131231183;
			
			// aapt resource value: 0x7f080002
			public const int cmdPhotos = 2131230722;
			
			// aapt resource value: 0x7f08024c
			public const int cmdPrevious = 2131231308;
			
			// aapt resource value: 0x7f08024e
			public const int cmdPreviousLocation = 2131231310;
			
			// aapt resource value: 0x7f0801d0
			public const int cmdPrimaryImage = 2131231184;
			
			// aapt resource value: 0x7f080052
			public const int cmdProceedAddingSceneCards = 2131230802;
			
			// aapt resource value: 0x7f080101
			public const int cmdProceedFiltering = 2131230977;
			
			// aapt resource value: 0x7f08003f
			public const int cmdRearrange = 2131230783;
			
			// aapt resource value: 0x7f0801d1
			public const int cmdRemoveAttachment = 2131231185;
			
			// aapt resource value: 0x7f0801d2
			public const int cmdRemoveLinkToPayoff = 2131231186;
			
			// aapt resource value: 0x7f0801d3
			public const int cmdRemoveLinkToSetup = 2131231187;
			
			// aapt resource value: 0x7f0801d4
			public const int cmdRowAdd = 2131231188;
			
			// aapt resource value: 0x7f0800e5
			public const int cmdSave = 2131230949;
			
			// aapt resource value: 0x7f080007
			public const int cmdSaveNewProject = 2131230727;
			
			// aapt resource value: 0x7f0800fa
			public const int cmdSelectCharacter = 2131230970;
			
			// aapt resource value: 0x7f0800f6
			public const int cmdSelectColor = 2131230966;
			
			// aapt resource value: 0x7f0800fd
			public const int cmdSelectLocation = 2131230973;
			
			// aapt resource value: 0x7f0801d5
			public const int cmdSetupLinkToScene = 2131231189;
			
			// aapt resource value: 0x7f0801d6
			public const int cmdShare = 2131231190;
			
			// aapt resource value: 0x7f080020
			public const int cmdShareAttachment = 2131230752;
			
			// aapt resource value: 0x7f08016c
			public const int cmdShareFile = 2131231084;
			
			// aapt resource value: 0x7f0801d7
			public const int cmdSharePdf = 2131231191;
			
			// aapt resource value: 0x7f08016b
			public const int cmdShareReport = 2131231083;
			
			// aapt resource value: 0x7f08016a
			public const int cmdShareScript = 2131231082;
			
			// aapt resource value: 0x7f08006d
			public const int cmdStartDate = 2131230829;
			
			// aapt resource value: 0x7f080071
			public const int cmdStartTime = 2131230833;
			
			// aapt resource value: 0x7f0801d8
			public const int cmdStrikeThrough = 2131231192;
			
			// aapt resource value: 0x7f08015a
			public const int cmdSubRemoveScene = 2131231066;
			
			// aapt resource value: 0x7f0801d9
			public const int cmdTakePhoto = 2131231193;
			
			// aapt resource value: 0x7f080133
			public const int cmdTestCancelled = 2131231027;
			
			// aapt resource value: 0x7f080136
			public const int cmdTestPurchased = 2131231030;
			
			// aapt resource value: 0x7f080134
			public const int cmdTestRefunded = 2131231028;
			
			// aapt resource value: 0x7f080135
			public const int cmdTestUnavailable = 2131231029;
			
			// aapt resource value: 0x7f0801da
			public const int cmdTitleAdvice = 2131231194;
			
			// aapt resource value: 0x7f08016d
			public const int cmdToCloud = 2131231085;
			
			// aapt resource value: 0x7f08003b
			public const int cmdToTheBoard = 2131230779;
			
			// aapt resource value: 0x7f080023
			public const int cmdTrashAttachments = 2131230755;
			
			// aapt resource value: 0x7f0800a7
			public const int cmdTrashCharacters = 2131230887;
			
			// aapt resource value: 0x7f080116
			public const int cmdTrashLocations = 2131230998;
			
			// aapt resource value: 0x7f080129
			public const int cmdTrashNotes = 2131231017;
			
			// aapt resource value: 0x7f080058
			public const int cmdTrashSceneCards = 2131230808;
			
			// aapt resource value: 0x7f080145
			public const int cmdTrashSetups = 2131231045;
			
			// aapt resource value: 0x7f0801db
			public const int cmdUp = 2131231195;
			
			// aapt resource value: 0x7f080139
			public const int cmdUpgrade = 2131231033;
			
			// aapt resource value: 0x7f0801dc
			public const int cmdUseEnvelope = 2131231196;
			
			// aapt resource value: 0x7f0801dd
			public const int cmdView = 2131231197;
			
			// aapt resource value: 0x7f0801de
			public const int cmdViewSetup = 2131231198;
			
			// aapt resource value: 0x7f0801df
			public const int colorCodesList = 2131231199;
			
			// aapt resource value: 0x7f0801e0
			public const int contentFrame = 2131231200;
			
			// aapt resource value: 0x7f080132
			public const int flProject = 2131231026;
			
			// aapt resource value: 0x7f0801e1
			public const int imageViewDotLogline = 2131231201;
			
			// aapt resource value: 0x7f0801e2
			public const int imgAttachedCheckMark = 2131231202;
			
			// aapt resource value: 0x7f080026
			public const int imgAttachment = 2131230758;
			
			// aapt resource value: 0x7f0801e3
			public const int imgCameraIconOverlay = 2131231203;
			
			// aapt resource value: 0x7f0800a5
			public const int imgCharacter = 2131230885;
			
			// aapt resource value: 0x7f080103
			public const int imgCheckmark = 2131230979;
			
			// aapt resource value: 0x7f08010d
			public const int imgGoTo = 2131230989;
			
			// aapt resource value: 0x7f08010f
			public const int imgGoToDescription = 2131230991;
			
			// aapt resource value: 0x7f08014d
			public const int imgGoToMainScene = 2131231053;
			
			// aapt resource value: 0x7f08015b
			public const int imgGoToSubScene = 2131231067;
			
			// aapt resource value: 0x7f080109
			public const int imgItem = 2131230985;
			
			// aapt resource value: 0x7f080115
			public const int imgLocation = 2131230997;
			
			// aapt resource value: 0x7f0801e4
			public const int imgLocationAttachment = 2131231204;
			
			// aapt resource value: 0x7f08013c
			public const int imgMainGoTo = 2131231036;
			
			// aapt resource value: 0x7f0801e5
			public const int imgObject1 = 2131231205;
			
			// aapt resource value: 0x7f0801e6
			public const int imgPreview = 2131231206;
			
			// aapt resource value: 0x7f0801e7
			public const int imgPrimaryDisplay = 2131231207;
			
			// aapt resource value: 0x7f08010e
			public const int imgPrimaryImage = 2131230990;
			
			// aapt resource value: 0x7f080130
			public const int imgProgressStage = 2131231024;
			
			// aapt resource value: 0x7f0801e8
			public const int imgRowCircle = 2131231208;
			
			// aapt resource value: 0x7f0801e9
			public const int imgSceneLocation = 2131231209;
			
			// aapt resource value: 0x7f08013e
			public const int imgSubGoTo = 2131231038;
			
			// aapt resource value: 0x7f0801ea
			public const int img_OwnerSourceIndicator = 2131231210;
			
			// aapt resource value: 0x7f0801eb
			public const int img_selectedIndicator = 2131231211;
			
			// aapt resource value: 0x7f0801ec
			public const int ivSelected = 2131231212;
			
			// aapt resource value: 0x7f0801ed
			public const int layoutMain = 2131231213;
			
			// aapt resource value: 0x7f0801ee
			public const int layoutPayoffLinkToScene = 2131231214;
			
			// aapt resource value: 0x7f0801ef
			public const int layoutPayoffScene = 2131231215;
			
			// aapt resource value: 0x7f0801f0
			public const int layoutSetupScene = 2131231216;
			
			// aapt resource value: 0x7f0801f1
			public const int layout_payoff_list = 2131231217;
			
			// aapt resource value: 0x7f0801f2
			public const int layout_scene_list = 2131231218;
			
			// aapt resource value: 0x7f080039
			public const int lblAct = 2131230777;
			
			// aapt resource value: 0x7f0801f3
			public const int lblAddNewSceneCharacter = 2131231219;
			
			// aapt resource value: 0x7f08009d
			public const int lblAdvice = 2131230877;
			
			// aapt resource value: 0x7f0800ac
			public const int lblAge = 2131230892;
			
			// aapt resource value: 0x7f0800e2
			public const int lblAlpha = 2131230946;
			
			// aapt resource value: 0x7f080028
			public const int lblAttachmentDescription = 2131230760;
			
			// aapt resource value: 0x7f080030
			public const int lblBeat = 2131230768;
			
			// aapt resource value: 0x7f08003a
			public const int lblBeatTitle = 2131230778;
			
			// aapt resource value: 0x7f080037
			public const int lblBeatsBoard = 2131230775;
			
			// aapt resource value: 0x7f0800df
			public const int lblBlue = 2131230943;
			
			// aapt resource value: 0x7f0800d0
			public const int lblCharacterAttachments = 2131230928;
			
			// aapt resource value: 0x7f0800d7
			public const int lblColor = 2131230935;
			
			// aapt resource value: 0x7f08005c
			public const int lblColor1 = 2131230812;
			
			// aapt resource value: 0x7f08005d
			public const int lblColor2 = 2131230813;
			
			// aapt resource value: 0x7f08005e
			public const int lblColor3 = 2131230814;
			
			// aapt resource value: 0x7f08005f
			public const int lblColor4 = 2131230815;
			
			// aapt resource value: 0x7f080060
			public const int lblColor5 = 2131230816;
			
			// aapt resource value: 0x7f080061
			public const int lblColor6 = 2131230817;
			
			// aapt resource value: 0x7f0800eb
			public const int lblColorPickerHeading = 2131230955;
			
			// aapt resource value: 0x7f0800e6
			public const int lblColorTitle = 2131230950;
			
			// aapt resource value: 0x7f080067
			public const int lblConflict = 2131230823;
			
			// aapt resource value: 0x7f0800ad
			public const int lblDescription = 2131230893;
			
			// aapt resource value: 0x7f0801f4
			public const int lblDescriptionTitle = 2131231220;
			
			// aapt resource value: 0x7f08017b
			public const int lblDesktop = 2131231099;
			
			// aapt resource value: 0x7f080063
			public const int lblEmotionalChange = 2131230819;
			
			// aapt resource value: 0x7f080076
			public const int lblEndDate = 2131230838;
			
			// aapt resource value: 0x7f08007a
			public const int lblEndTime = 2131230842;
			
			// aapt resource value: 0x7f0800c5
			public const int lblFifthFix = 2131230917;
			
			// aapt resource value: 0x7f0800c7
			public const int lblFifthFixNotes = 2131230919;
			
			// aapt resource value: 0x7f080025
			public const int lblFileName = 2131230757;
			
			// aapt resource value: 0x7f0800f7
			public const int lblFilterColor = 2131230967;
			
			// aapt resource value: 0x7f0800b5
			public const int lblFirstFix = 2131230901;
			
			// aapt resource value: 0x7f0800b7
			public const int lblFirstFixNotes = 2131230903;
			
			// aapt resource value: 0x7f0800c1
			public const int lblFourthFix = 2131230913;
			
			// aapt resource value: 0x7f0800c3
			public const int lblFourthFixNotes = 2131230915;
			
			// aapt resource value: 0x7f0800a9
			public const int lblGender = 2131230889;
			
			// aapt resource value: 0x7f080172
			public const int lblGenre = 2131231090;
			
			// aapt resource value: 0x7f0800dc
			public const int lblGreen = 2131230940;
			
			// aapt resource value: 0x7f080000
			public const int lblHeading = 2131230720;
			
			// aapt resource value: 0x7f080042
			public const int lblInstruction = 2131230786;
			
			// aapt resource value: 0x7f08017a
			public const int lblInstructions = 2131231098;
			
			// aapt resource value: 0x7f08010a
			public const int lblItemDescription = 2131230986;
			
			// aapt resource value: 0x7f080108
			public const int lblItemTitle = 2131230984;
			
			// aapt resource value: 0x7f080069
			public const int lblLocation = 2131230825;
			
			// aapt resource value: 0x7f08011b
			public const int lblLocationAttachments = 2131231003;
			
			// aapt resource value: 0x7f080032
			public const int lblLogline = 2131230770;
			
			// aapt resource value: 0x7f08013d
			public const int lblMainItem = 2131231037;
			
			// aapt resource value: 0x7f08014a
			public const int lblMainSceneBeat = 2131231050;
			
			// aapt resource value: 0x7f08014e
			public const int lblMainSceneHeading = 2131231054;
			
			// aapt resource value: 0x7f080144
			public const int lblMainTitle = 2131231044;
			
			// aapt resource value: 0x7f0800a6
			public const int lblName = 2131230886;
			
			// aapt resource value: 0x7f0800b3
			public const int lblNeeds = 2131230899;
			
			// aapt resource value: 0x7f08002d
			public const int lblNoAttachments = 2131230765;
			
			// aapt resource value: 0x7f080083
			public const int lblNoCharacters = 2131230851;
			
			// aapt resource value: 0x7f0800ec
			public const int lblNoItems = 2131230956;
			
			// aapt resource value: 0x7f08011f
			public const int lblNoLocations = 2131231007;
			
			// aapt resource value: 0x7f08012f
			public const int lblNoNotes = 2131231023;
			
			// aapt resource value: 0x7f08008f
			public const int lblNoPayoffs = 2131230863;
			
			// aapt resource value: 0x7f080099
			public const int lblNoSceneCards = 2131230873;
			
			// aapt resource value: 0x7f08009b
			public const int lblNoSceneCardsMatchFiltering = 2131230875;
			
			// aapt resource value: 0x7f080089
			public const int lblNoSetups = 2131230857;
			
			// aapt resource value: 0x7f08015f
			public const int lblNoSetupsPayoffs = 2131231071;
			
			// aapt resource value: 0x7f0800af
			public const int lblNotes = 2131230895;
			
			// aapt resource value: 0x7f080033
			public const int lblPages = 2131230771;
			
			// aapt resource value: 0x7f0801f5
			public const int lblPayoff = 2131231221;
			
			// aapt resource value: 0x7f0801f6
			public const int lblPayoffSceneBeat = 2131231222;
			
			// aapt resource value: 0x7f0801f7
			public const int lblPayoffSceneHeading = 2131231223;
			
			// aapt resource value: 0x7f0801f8
			public const int lblPickerTitle = 2131231224;
			
			// aapt resource value: 0x7f0801f9
			public const int lblPosition = 2131231225;
			
			// aapt resource value: 0x7f080178
			public const int lblPreparingReport = 2131231096;
			
			// aapt resource value: 0x7f08010c
			public const int lblPrimaryIndicator = 2131230988;
			
			// aapt resource value: 0x7f080104
			public const int lblQuestion = 2131230980;
			
			// aapt resource value: 0x7f080096
			public const int lblRearrange = 2131230870;
			
			// aapt resource value: 0x7f0800d9
			public const int lblRed = 2131230937;
			
			// aapt resource value: 0x7f080093
			public const int lblSceneAttachments = 2131230867;
			
			// aapt resource value: 0x7f080055
			public const int lblSceneCardBeat = 2131230805;
			
			// aapt resource value: 0x7f080081
			public const int lblSceneCharacters = 2131230849;
			
			// aapt resource value: 0x7f08005a
			public const int lblSceneDescription = 2131230810;
			
			// aapt resource value: 0x7f080057
			public const int lblSceneHeading = 2131230807;
			
			// aapt resource value: 0x7f08007c
			public const int lblSceneNotes = 2131230844;
			
			// aapt resource value: 0x7f08008d
			public const int lblScenePayoffs = 2131230861;
			
			// aapt resource value: 0x7f080087
			public const int lblSceneSetups = 2131230855;
			
			// aapt resource value: 0x7f0800b9
			public const int lblSecondFix = 2131230905;
			
			// aapt resource value: 0x7f0800bb
			public const int lblSecondFixNotes = 2131230907;
			
			// aapt resource value: 0x7f0801fa
			public const int lblSectionHeading = 2131231226;
			
			// aapt resource value: 0x7f080105
			public const int lblSectionTitle = 2131230981;
			
			// aapt resource value: 0x7f0801fb
			public const int lblSelectColorTitle = 2131231227;
			
			// aapt resource value: 0x7f0801fc
			public const int lblSelectPayoff = 2131231228;
			
			// aapt resource value: 0x7f080162
			public const int lblSelectScene = 2131231074;
			
			// aapt resource value: 0x7f0801fd
			public const int lblSelectSetup = 2131231229;
			
			// aapt resource value: 0x7f080166
			public const int lblSelectSub = 2131231078;
			
			// aapt resource value: 0x7f0800fb
			public const int lblSelectedCharacter = 2131230971;
			
			// aapt resource value: 0x7f0800f8
			public const int lblSelectedColor = 2131230968;
			
			// aapt resource value: 0x7f0800fe
			public const int lblSelectedLocation = 2131230974;
			
			// aapt resource value: 0x7f0801fe
			public const int lblSetup = 2131231230;
			
			// aapt resource value: 0x7f0801ff
			public const int lblSetupSceneBeat = 2131231231;
			
			// aapt resource value: 0x7f080200
			public const int lblSetupSceneHeading = 2131231232;
			
			// aapt resource value: 0x7f080201
			public const int lblSharingReport = 2131231233;
			
			// aapt resource value: 0x7f0800c9
			public const int lblSixthFix = 2131230921;
			
			// aapt resource value: 0x7f0800cb
			public const int lblSixthFixNotes = 2131230923;
			
			// aapt resource value: 0x7f08006e
			public const int lblStartDate = 2131230830;
			
			// aapt resource value: 0x7f080072
			public const int lblStartTime = 2131230834;
			
			// aapt resource value: 0x7f080038
			public const int lblStrip1 = 2131230776;
			
			// aapt resource value: 0x7f080106
			public const int lblSubHeading = 2131230982;
			
			// aapt resource value: 0x7f08013f
			public const int lblSubItem = 2131231039;
			
			// aapt resource value: 0x7f080158
			public const int lblSubSceneBeat = 2131231064;
			
			// aapt resource value: 0x7f08015c
			public const int lblSubSceneHeading = 2131231068;
			
			// aapt resource value: 0x7f080152
			public const int lblSubTitle = 2131231058;
			
			// aapt resource value: 0x7f0800bd
			public const int lblThirdFix = 2131230909;
			
			// aapt resource value: 0x7f0800bf
			public const int lblThirdFixNotes = 2131230911;
			
			// aapt resource value: 0x7f0800d4
			public const int lblTitle = 2131230932;
			
			// aapt resource value: 0x7f080036
			public const int lblTitleLogline = 2131230774;
			
			// aapt resource value: 0x7f0800b1
			public const int lblWants = 2131230897;
			
			// aapt resource value: 0x7f080202
			public const int lbl_purchasedOnServer = 2131231234;
			
			// aapt resource value: 0x7f080203
			public const int lbl_rensaVanMoment = 2131231235;
			
			// aapt resource value: 0x7f080204
			public const int lbl_stageName = 2131231236;
			
			// aapt resource value: 0x7f080205
			public const int lblnosetup = 2131231237;
			
			// aapt resource value: 0x7f0800e8
			public const int lineColorCodes = 2131230952;
			
			// aapt resource value: 0x7f08013a
			public const int lineProjects = 2131231034;
			
			// aapt resource value: 0x7f08002a
			public const int llAttachmentsList = 2131230762;
			
			// aapt resource value: 0x7f08010b
			public const int llBackground = 2131230987;
			
			// aapt resource value: 0x7f0800ff
			public const int llButtons = 2131230975;
			
			// aapt resource value: 0x7f080022
			public const int llCardAttachment = 2131230754;
			
			// aapt resource value: 0x7f08002e
			public const int llCardBeat = 2131230766;
			
			// aapt resource value: 0x7f0800a3
			public const int llCardCharacter = 2131230883;
			
			// aapt resource value: 0x7f080113
			public const int llCardLocation = 2131230995;
			
			// aapt resource value: 0x7f080128
			public const int llCardNote = 2131231016;
			
			// aapt resource value: 0x7f080054
			public const int llCardSceneCard = 2131230804;
			
			// aapt resource value: 0x7f080143
			public const int llCardSetup = 2131231043;
			
			// aapt resource value: 0x7f0800f9
			public const int llCharacter = 2131230969;
			
			// aapt resource value: 0x7f080206
			public const int llCharacterNameSection = 2131231238;
			
			// aapt resource value: 0x7f0800f5
			public const int llColor = 2131230965;
			
			// aapt resource value: 0x7f0800ea
			public const int llColorPickerPopUp = 2131230954;
			
			// aapt resource value: 0x7f080207
			public const int llDetailSection = 2131231239;
			
			// aapt resource value: 0x7f080074
			public const int llEndDate = 2131230836;
			
			// aapt resource value: 0x7f080078
			public const int llEndTime = 2131230840;
			
			// aapt resource value: 0x7f0800ef
			public const int llFiltering = 2131230959;
			
			// aapt resource value: 0x7f080117
			public const int llLocationDetailSection = 2131230999;
			
			// aapt resource value: 0x7f080208
			public const int llMainCard = 2131231240;
			
			// aapt resource value: 0x7f080209
			public const int llMainCardLocation = 2131231241;
			
			// aapt resource value: 0x7f08020a
			public const int llMainCardNote = 2131231242;
			
			// aapt resource value: 0x7f0800d2
			public const int llNoCharacters = 2131230930;
			
			// aapt resource value: 0x7f08012c
			public const int llNotesList = 2131231020;
			
			// aapt resource value: 0x7f08020b
			public const int llPayoffList = 2131231243;
			
			// aapt resource value: 0x7f080010
			public const int llPopUp = 2131230736;
			
			// aapt resource value: 0x7f08020c
			public const int llRowFrame = 2131231244;
			
			// aapt resource value: 0x7f080095
			public const int llSceneCardsList = 2131230869;
			
			// aapt resource value: 0x7f080161
			public const int llSceneSelector = 2131231073;
			
			// aapt resource value: 0x7f0800fc
			public const int llSelectedLocation = 2131230972;
			
			// aapt resource value: 0x7f080160
			public const int llSetupList = 2131231072;
			
			// aapt resource value: 0x7f08006c
			public const int llStartDate = 2131230828;
			
			// aapt resource value: 0x7f080070
			public const int llStartTime = 2131230832;
			
			// aapt resource value: 0x7f08002b
			public const int lstAttachments = 2131230763;
			
			// aapt resource value: 0x7f0800d1
			public const int lstCharacterAttachments = 2131230929;
			
			// aapt resource value: 0x7f080082
			public const int lstCharacters = 2131230850;
			
			// aapt resource value: 0x7f0800e9
			public const int lstColorCodes = 2131230953;
			
			// aapt resource value: 0x7f080102
			public const int lstGreenlightChecklist = 2131230978;
			
			// aapt resource value: 0x7f080107
			public const int lstItems = 2131230983;
			
			// aapt resource value: 0x7f08011c
			public const int lstLocationAttachments = 2131231004;
			
			// aapt resource value: 0x7f08011d
			public const int lstLocations = 2131231005;
			
			// aapt resource value: 0x7f080121
			public const int lstLoglines = 2131231009;
			
			// aapt resource value: 0x7f08020d
			public const int lstMain = 2131231245;
			
			// aapt resource value: 0x7f08012d
			public const int lstNotes = 2131231021;
			
			// aapt resource value: 0x7f08008e
			public const int lstPayoffs = 2131230862;
			
			// aapt resource value: 0x7f08020e
			public const int lstPickerColorCodes = 2131231246;
			
			// aapt resource value: 0x7f08013b
			public const int lstProjects = 2131231035;
			
			// aapt resource value: 0x7f080094
			public const int lstSceneAttachments = 2131230868;
			
			// aapt resource value: 0x7f080097
			public const int lstSceneCards = 2131230871;
			
			// aapt resource value: 0x7f08020f
			public const int lstSceneLocations = 2131231247;
			
			// aapt resource value: 0x7f080210
			public const int lstSelectPayoff = 2131231248;
			
			// aapt resource value: 0x7f080211
			public const int lstSelectSceneCard = 2131231249;
			
			// aapt resource value: 0x7f080164
			public const int lstSelectSceneCards = 2131231076;
			
			// aapt resource value: 0x7f080212
			public const int lstSelectSetup = 2131231250;
			
			// aapt resource value: 0x7f080168
			public const int lstSelectSub = 2131231080;
			
			// aapt resource value: 0x7f080088
			public const int lstSetups = 2131230856;
			
			// aapt resource value: 0x7f080213
			public const int lstSetupsView = 2131231251;
			
			// aapt resource value: 0x7f080214
			public const int lvChecklist = 2131231252;
			
			// aapt resource value: 0x7f080123
			public const int monkeyImg = 2131231011;
			
			// aapt resource value: 0x7f080124
			public const int monkeyName = 2131231012;
			
			// aapt resource value: 0x7f080125
			public const int monkeySummary = 2131231013;
			
			// aapt resource value: 0x7f080215
			public const int nameTextView = 2131231253;
			
			// aapt resource value: 0x7f0800f3
			public const int radChronologically = 2131230963;
			
			// aapt resource value: 0x7f0800f2
			public const int radSceneOrder = 2131230962;
			
			// aapt resource value: 0x7f0800f1
			public const int radSort = 2131230961;
			
			// aapt resource value: 0x7f080216
			public const int radSortChronologically = 2131231254;
			
			// aapt resource value: 0x7f080217
			public const int radSortScene = 2131231255;
			
			// aapt resource value: 0x7f0800e1
			public const int relativeLayoutAlpha = 2131230945;
			
			// aapt resource value: 0x7f0800de
			public const int relativeLayoutBlue = 2131230942;
			
			// aapt resource value: 0x7f0800e4
			public const int relativeLayoutButtons = 2131230948;
			
			// aapt resource value: 0x7f0800d6
			public const int relativeLayoutColor = 2131230934;
			
			// aapt resource value: 0x7f0800db
			public const int relativeLayoutGreen = 2131230939;
			
			// aapt resource value: 0x7f0800d8
			public const int relativeLayoutRed = 2131230936;
			
			// aapt resource value: 0x7f0800d3
			public const int relativeLayoutTitle = 2131230931;
			
			// aapt resource value: 0x7f080118
			public const int rlAttachmentHeader = 2131231000;
			
			// aapt resource value: 0x7f080218
			public const int rlAttachmentSection = 2131231256;
			
			// aapt resource value: 0x7f0800cd
			public const int rlAttachments = 2131230925;
			
			// aapt resource value: 0x7f080090
			public const int rlAttachmentsSection = 2131230864;
			
			// aapt resource value: 0x7f080035
			public const int rlBeatsMethodology = 2131230773;
			
			// aapt resource value: 0x7f08009c
			public const int rlBoardMethodology = 2131230876;
			
			// aapt resource value: 0x7f080179
			public const int rlCard = 2131231097;
			
			// aapt resource value: 0x7f0800a4
			public const int rlCharacterNameSection = 2131230884;
			
			// aapt resource value: 0x7f08007e
			public const int rlCharactersSection = 2131230846;
			
			// aapt resource value: 0x7f080006
			public const int rlHeading = 2131230726;
			
			// aapt resource value: 0x7f080024
			public const int rlImage = 2131230756;
			
			// aapt resource value: 0x7f080114
			public const int rlLocationNameSection = 2131230996;
			
			// aapt resource value: 0x7f080219
			public const int rlMainCard = 2131231257;
			
			// aapt resource value: 0x7f080021
			public const int rlMainLayout = 2131230753;
			
			// aapt resource value: 0x7f080147
			public const int rlMainScene = 2131231047;
			
			// aapt resource value: 0x7f080149
			public const int rlMainSceneDetails = 2131231049;
			
			// aapt resource value: 0x7f08014b
			public const int rlMainSceneHeading = 2131231051;
			
			// aapt resource value: 0x7f08021a
			public const int rlMethodology = 2131231258;
			
			// aapt resource value: 0x7f08021b
			public const int rlNameSection = 2131231259;
			
			// aapt resource value: 0x7f08002c
			public const int rlNoAttachments = 2131230764;
			
			// aapt resource value: 0x7f08011e
			public const int rlNoLocations = 2131231006;
			
			// aapt resource value: 0x7f08012e
			public const int rlNoNotes = 2131231022;
			
			// aapt resource value: 0x7f08021c
			public const int rlNoPayoffs = 2131231260;
			
			// aapt resource value: 0x7f080098
			public const int rlNoSceneCards = 2131230872;
			
			// aapt resource value: 0x7f08009a
			public const int rlNoSceneCardsMatchFiltering = 2131230874;
			
			// aapt resource value: 0x7f08015e
			public const int rlNoSetupsPayoffs = 2131231070;
			
			// aapt resource value: 0x7f08004c
			public const int rlOptionalBadGuys = 2131230796;
			
			// aapt resource value: 0x7f080046
			public const int rlOptionalDebate = 2131230790;
			
			// aapt resource value: 0x7f08004f
			public const int rlOptionalFivePoint = 2131230799;
			
			// aapt resource value: 0x7f080049
			public const int rlOptionalFun = 2131230793;
			
			// aapt resource value: 0x7f080041
			public const int rlOptionalSceneCards = 2131230785;
			
			// aapt resource value: 0x7f080043
			public const int rlOptionalSetup = 2131230787;
			
			// aapt resource value: 0x7f08021d
			public const int rlPayoffScene = 2131231261;
			
			// aapt resource value: 0x7f08008a
			public const int rlPayoffsSection = 2131230858;
			
			// aapt resource value: 0x7f080056
			public const int rlSceneHeading = 2131230806;
			
			// aapt resource value: 0x7f08021e
			public const int rlSceneSelector = 2131231262;
			
			// aapt resource value: 0x7f08021f
			public const int rlSetupLinkToScene = 2131231263;
			
			// aapt resource value: 0x7f080220
			public const int rlSetupScene = 2131231264;
			
			// aapt resource value: 0x7f080221
			public const int rlSetupSelector = 2131231265;
			
			// aapt resource value: 0x7f080084
			public const int rlSetupsSection = 2131230852;
			
			// aapt resource value: 0x7f080150
			public const int rlSubHeading = 2131231056;
			
			// aapt resource value: 0x7f080155
			public const int rlSubLinkToScene = 2131231061;
			
			// aapt resource value: 0x7f080157
			public const int rlSubScene = 2131231063;
			
			// aapt resource value: 0x7f080159
			public const int rlSubSceneHeading = 2131231065;
			
			// aapt resource value: 0x7f080165
			public const int rlSubSelector = 2131231077;
			
			// aapt resource value: 0x7f08016f
			public const int rlTitleLoglineCard = 2131231087;
			
			// aapt resource value: 0x7f08001c
			public const int rlToolbar = 2131230748;
			
			// aapt resource value: 0x7f080222
			public const int sb1Alpha = 2131231266;
			
			// aapt resource value: 0x7f080223
			public const int sb1Blue = 2131231267;
			
			// aapt resource value: 0x7f080224
			public const int sb1Green = 2131231268;
			
			// aapt resource value: 0x7f080225
			public const int sb1Red = 2131231269;
			
			// aapt resource value: 0x7f080226
			public const int scrLocations = 2131231270;
			
			// aapt resource value: 0x7f080053
			public const int scrScrollView = 2131230803;
			
			// aapt resource value: 0x7f080227
			public const int scrvCharacterScrollView = 2131231271;
			
			// aapt resource value: 0x7f080228
			public const int segue_scene_setups = 2131231272;
			
			// aapt resource value: 0x7f080229
			public const int selectedImageViewNumberSDItem = 2131231273;
			
			// aapt resource value: 0x7f08022a
			public const int setupMain = 2131231274;
			
			// aapt resource value: 0x7f0800e3
			public const int sliAlpha = 2131230947;
			
			// aapt resource value: 0x7f0800e0
			public const int sliBlue = 2131230944;
			
			// aapt resource value: 0x7f0800dd
			public const int sliGreen = 2131230941;
			
			// aapt resource value: 0x7f0800da
			public const int sliRed = 2131230938;
			
			// aapt resource value: 0x7f08022b
			public const int spGender = 2131231275;
			
			// aapt resource value: 0x7f08000d
			public const int space1 = 2131230733;
			
			// aapt resource value: 0x7f08000f
			public const int space2 = 2131230735;
			
			// aapt resource value: 0x7f08000b
			public const int space3 = 2131230731;
			
			// aapt resource value: 0x7f08022c
			public const int tabledSetup = 2131231276;
			
			// aapt resource value: 0x7f0800f0
			public const int textView1 = 2131230960;
			
			// aapt resource value: 0x7f0800f4
			public const int textView2 = 2131230964;
			
			// aapt resource value: 0x7f08022d
			public const int textViewLoglineItemDetail = 2131231277;
			
			// aapt resource value: 0x7f08022e
			public const int textViewLoglineItemText = 2131231278;
			
			// aapt resource value: 0x7f08022f
			public const int textViewRejectedSuggestionText = 2131231279;
			
			// aapt resource value: 0x7f0800ab
			public const int tfAge = 2131230891;
			
			// aapt resource value: 0x7f080029
			public const int tfAttachmentDescription = 2131230761;
			
			// aapt resource value: 0x7f080027
			public const int tfAttachmentTitle = 2131230759;
			
			// aapt resource value: 0x7f080034
			public const int tfBeat = 2131230772;
			
			// aapt resource value: 0x7f080230
			public const int tfCardNumber = 2131231280;
			
			// aapt resource value: 0x7f080068
			public const int tfConflict = 2131230824;
			
			// aapt resource value: 0x7f0800ae
			public const int tfDescription = 2131230894;
			
			// aapt resource value: 0x7f080065
			public const int tfEmotionalChange = 2131230821;
			
			// aapt resource value: 0x7f080077
			public const int tfEndDate = 2131230839;
			
			// aapt resource value: 0x7f08007b
			public const int tfEndTime = 2131230843;
			
			// aapt resource value: 0x7f0800c6
			public const int tfFifthFix = 2131230918;
			
			// aapt resource value: 0x7f0800c8
			public const int tfFifthFixNotes = 2131230920;
			
			// aapt resource value: 0x7f0800b6
			public const int tfFirstFix = 2131230902;
			
			// aapt resource value: 0x7f0800b8
			public const int tfFirstFixNotes = 2131230904;
			
			// aapt resource value: 0x7f0800c2
			public const int tfFourthFix = 2131230914;
			
			// aapt resource value: 0x7f0800c4
			public const int tfFourthFixNotes = 2131230916;
			
			// aapt resource value: 0x7f080231
			public const int tfGender = 2131231281;
			
			// aapt resource value: 0x7f08006b
			public const int tfLocation = 2131230827;
			
			// aapt resource value: 0x7f080031
			public const int tfLogline = 2131230769;
			
			// aapt resource value: 0x7f080146
			public const int tfMainDescription = 2131231046;
			
			// aapt resource value: 0x7f08014f
			public const int tfMainSceneDescription = 2131231055;
			
			// aapt resource value: 0x7f0800a8
			public const int tfName = 2131230888;
			
			// aapt resource value: 0x7f0800b4
			public const int tfNeeds = 2131230900;
			
			// aapt resource value: 0x7f080005
			public const int tfNewProjectFileName = 2131230725;
			
			// aapt resource value: 0x7f080232
			public const int tfNote = 2131231282;
			
			// aapt resource value: 0x7f08012b
			public const int tfNoteNotes = 2131231019;
			
			// aapt resource value: 0x7f08012a
			public const int tfNoteTitle = 2131231018;
			
			// aapt resource value: 0x7f0800b0
			public const int tfNotes = 2131230896;
			
			// aapt resource value: 0x7f080174
			public const int tfPages = 2131231092;
			
			// aapt resource value: 0x7f080233
			public const int tfPayoff = 2131231283;
			
			// aapt resource value: 0x7f080234
			public const int tfPayoffSceneDescription = 2131231284;
			
			// aapt resource value: 0x7f080235
			public const int tfRowTitle = 2131231285;
			
			// aapt resource value: 0x7f08005b
			public const int tfSceneDescription = 2131230811;
			
			// aapt resource value: 0x7f080059
			public const int tfSceneHeading = 2131230809;
			
			// aapt resource value: 0x7f08007d
			public const int tfSceneNotes = 2131230845;
			
			// aapt resource value: 0x7f080236
			public const int tfSceneSetting = 2131231286;
			
			// aapt resource value: 0x7f0800ba
			public const int tfSecondFix = 2131230906;
			
			// aapt resource value: 0x7f0800bc
			public const int tfSecondFixNotes = 2131230908;
			
			// aapt resource value: 0x7f080237
			public const int tfSetup = 2131231287;
			
			// aapt resource value: 0x7f080238
			public const int tfSetupSceneDescription = 2131231288;
			
			// aapt resource value: 0x7f0800ca
			public const int tfSixthFix = 2131230922;
			
			// aapt resource value: 0x7f0800cc
			public const int tfSixthFixNotes = 2131230924;
			
			// aapt resource value: 0x7f080169
			public const int tfSpinnerText = 2131231081;
			
			// aapt resource value: 0x7f08006f
			public const int tfStartDate = 2131230831;
			
			// aapt resource value: 0x7f080073
			public const int tfStartTime = 2131230835;
			
			// aapt resource value: 0x7f080154
			public const int tfSubDescription = 2131231060;
			
			// aapt resource value: 0x7f08015d
			public const int tfSubSceneDescription = 2131231069;
			
			// aapt resource value: 0x7f0800be
			public const int tfThirdFix = 2131230910;
			
			// aapt resource value: 0x7f0800c0
			public const int tfThirdFixNotes = 2131230912;
			
			// aapt resource value: 0x7f0800d5
			public const int tfTitle = 2131230933;
			
			// aapt resource value: 0x7f0800b2
			public const int tfWants = 2131230898;
			
			// aapt resource value: 0x7f080239
			public const int toolbar = 2131231289;
			
			// aapt resource value: 0x7f08023a
			public const int tvAttachmentNote = 2131231290;
			
			// aapt resource value: 0x7f08023b
			public const int tvAttachmentTitle = 2131231291;
			
			// aapt resource value: 0x7f08023c
			public const int tvClick1 = 2131231292;
			
			// aapt resource value: 0x7f08023d
			public const int tvClick9 = 2131231293;
			
			// aapt resource value: 0x7f08023e
			public const int txtAttachment = 2131231294;
			
			// aapt resource value: 0x7f08023f
			public const int txtAttachmentDescription = 2131231295;
			
			// aapt resource value: 0x7f080240
			public const int txtColorName = 2131231296;
			
			// aapt resource value: 0x7f080009
			public const int txtConfirm = 2131230729;
			
			// aapt resource value: 0x7f080241
			public const int txtGreenlightHeading = 2131231297;
			
			// aapt resource value: 0x7f080242
			public const int txtHeader = 2131231298;
			
			// aapt resource value: 0x7f080243
			public const int txtLocationAttachmentDescription = 2131231299;
			
			// aapt resource value: 0x7f080244
			public const int txtLocationAttachmentPrimaryDisplay = 2131231300;
			
			// aapt resource value: 0x7f080245
			public const int txtLocationAttachmentTitle = 2131231301;
			
			// aapt resource value: 0x7f080246
			public const int txtPrimaryDisplay = 2131231302;
			
			// aapt resource value: 0x7f080131
			public const int txtProjectTitle = 2131231025;
			
			// aapt resource value: 0x7f080247
			public const int txtQuestion = 2131231303;
			
			// aapt resource value: 0x7f080248
			public const int txtSubText = 2131231304;
			
			// aapt resource value: 0x7f08000a
			public const int txtWishOut = 2131230730;
			
			// aapt resource value: 0x7f080249
			public const int typeTextView = 2131231305;
			
			// aapt resource value: 0x7f08009f
			public const int webAdvice = 2131230879;
			
			// aapt resource value: 0x7f08024a
			public const int wvAdvice = 2131231306;
			
			static Id() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id() {
			}
		}
		
		public class Layout {
			
			// aapt resource value: 0x7f030029
			public const int _BoardCardAttachmentCell = 2130903081;
			
			// aapt resource value: 0x7f03002a
			public const int _BoardCardSetupCell = 2130903082;
			
			// aapt resource value: 0x7f03002b
			public const int _SceneToChangeListCell = 2130903083;
			
			// aapt resource value: 0x7f03002c
			public const int _SplitBeatThumbNailCell = 2130903084;
			
			// aapt resource value: 0x7f03002d
			public const int _StructureActsListCell = 2130903085;
			
			// aapt resource value: 0x7f03002e
			public const int _StructureScenesSequencesCell = 2130903086;
			
			// aapt resource value: 0x7f030000
			public const int AddAttachmentSourceSelectorLayout = 2130903040;
			
			// aapt resource value: 0x7f03002f
			public const int addingattachments = 2130903087;
			
			// aapt resource value: 0x7f030030
			public const int AddProject = 2130903088;
			
			// aapt resource value: 0x7f030001
			public const int AddProjectLayout = 2130903041;
			
			// aapt resource value: 0x7f030002
			public const int alert = 2130903042;
			
			// aapt resource value: 0x7f030031
			public const int ALV_AttachedMainRow = 2130903089;
			
			// aapt resource value: 0x7f030032
			public const int Attachment = 2130903090;
			
			// aapt resource value: 0x7f030033
			public const int attachment_cell_layout = 2130903091;
			
			// aapt resource value: 0x7f030034
			public const int attachment_main = 2130903092;
			
			// aapt resource value: 0x7f030035
			public const int attachment_note_color_picker = 2130903093;
			
			// aapt resource value: 0x7f030036
			public const int Attachment_Picker = 2130903094;
			
			// aapt resource value: 0x7f030037
			public const int AttachmentLayout = 2130903095;
			
			// aapt resource value: 0x7f030003
			public const int AttachmentNoteColorPickerLayout = 2130903043;
			
			// aapt resource value: 0x7f030004
			public const int AttachmentsLayout = 2130903044;
			
			// aapt resource value: 0x7f030038
			public const int beats_fragment = 2130903096;
			
			// aapt resource value: 0x7f030005
			public const int BeatsLayout = 2130903045;
			
			// aapt resource value: 0x7f030039
			public const int BeatsMainLayout = 2130903097;
			
			// aapt resource value: 0x7f030006
			public const int BoardActLayout = 2130903046;
			
			// aapt resource value: 0x7f030007
			public const int BoardBeatLayout = 2130903047;
			
			// aapt resource value: 0x7f030008
			public const int BoardLayout = 2130903048;
			
			// aapt resource value: 0x7f03003a
			public const int BoardSceneCard = 2130903098;
			
			// aapt resource value: 0x7f030009
			public const int CatAdvice = 2130903049;
			
			// aapt resource value: 0x7f03003b
			public const int CharacterAttachmentMenu = 2130903099;
			
			// aapt resource value: 0x7f03003c
			public const int characterListItem = 2130903100;
			
			// aapt resource value: 0x7f03003d
			public const int CharactersFragment = 2130903101;
			
			// aapt resource value: 0x7f03000a
			public const int CharactersLayout = 2130903050;
			
			// aapt resource value: 0x7f03003e
			public const int CharacterView = 2130903102;
			
			// aapt resource value: 0x7f03003f
			public const int ChooseButtEndingRow = 2130903103;
			
			// aapt resource value: 0x7f030040
			public const int color_picker = 2130903104;
			
			// aapt resource value: 0x7f03000b
			public const int ColorCodeEditLayout = 2130903051;
			
			// aapt resource value: 0x7f03000c
			public const int ColorCodeLayout = 2130903052;
			
			// aapt resource value: 0x7f030041
			public const int ColorCodePickerLayout = 2130903105;
			
			// aapt resource value: 0x7f030042
			public const int colorCodesFragmentLayout = 2130903106;
			
			// aapt resource value: 0x7f03000d
			public const int ColorCodesLayout = 2130903053;
			
			// aapt resource value: 0x7f030043
			public const int colorCodesListItem = 2130903107;
			
			// aapt resource value: 0x7f03000e
			public const int ColorCodesPickerLayout = 2130903054;
			
			// aapt resource value: 0x7f030044
			public const int ColorPicker = 2130903108;
			
			// aapt resource value: 0x7f030045
			public const int ColorPickerPopup = 2130903109;
			
			// aapt resource value: 0x7f03000f
			public const int EditAttachmentLayout = 2130903055;
			
			// aapt resource value: 0x7f030046
			public const int editColor = 2130903110;
			
			// aapt resource value: 0x7f030047
			public const int FilterBoard = 2130903111;
			
			// aapt resource value: 0x7f030010
			public const int FilterBoardLayout = 2130903056;
			
			// aapt resource value: 0x7f030048
			public const int fragment_Title_Logline = 2130903112;
			
			// aapt resource value: 0x7f030049
			public const int fragment_Upgrade = 2130903113;
			
			// aapt resource value: 0x7f03004a
			public const int Greenlight = 2130903114;
			
			// aapt resource value: 0x7f03004b
			public const int GreenlightCell = 2130903115;
			
			// aapt resource value: 0x7f030011
			public const int GreenlightLayout = 2130903057;
			
			// aapt resource value: 0x7f030012
			public const int GreenlightQuestionItem = 2130903058;
			
			// aapt resource value: 0x7f030013
			public const int GreenlightSectionItem = 2130903059;
			
			// aapt resource value: 0x7f030014
			public const int ItemList = 2130903060;
			
			// aapt resource value: 0x7f03004c
			public const int ItemsListActivity = 2130903116;
			
			// aapt resource value: 0x7f030015
			public const int ListItemNoImage = 2130903061;
			
			// aapt resource value: 0x7f030016
			public const int ListItemWithDescription = 2130903062;
			
			// aapt resource value: 0x7f030017
			public const int ListItemWithDescriptionAndCheckmark = 2130903063;
			
			// aapt resource value: 0x7f030018
			public const int LitterboxLayout = 2130903064;
			
			// aapt resource value: 0x7f03004d
			public const int LocationEditAttachmentLayout = 2130903117;
			
			// aapt resource value: 0x7f03004e
			public const int locations = 2130903118;
			
			// aapt resource value: 0x7f030019
			public const int LocationsLayout = 2130903065;
			
			// aapt resource value: 0x7f03001a
			public const int LoglinesLayout = 2130903066;
			
			// aapt resource value: 0x7f03001b
			public const int Main = 2130903067;
			
			// aapt resource value: 0x7f03001c
			public const int MonkeyPageLayout = 2130903068;
			
			// aapt resource value: 0x7f03004f
			public const int notes = 2130903119;
			
			// aapt resource value: 0x7f030050
			public const int NotesCard = 2130903120;
			
			// aapt resource value: 0x7f030051
			public const int NotesColorsDialog = 2130903121;
			
			// aapt resource value: 0x7f03001d
			public const int NotesLayout = 2130903069;
			
			// aapt resource value: 0x7f030052
			public const int NumberedSDListLocationsView = 2130903122;
			
			// aapt resource value: 0x7f030053
			public const int PayOffCardLayout = 2130903123;
			
			// aapt resource value: 0x7f03001e
			public const int project_list_item = 2130903070;
			
			// aapt resource value: 0x7f03001f
			public const int ProjectActionBarLayout = 2130903071;
			
			// aapt resource value: 0x7f030054
			public const int ProjectActionBars = 2130903124;
			
			// aapt resource value: 0x7f030020
			public const int projects_list_item = 2130903072;
			
			// aapt resource value: 0x7f03005f
			public const int ProjectsList = 2130903135;
			
			// aapt resource value: 0x7f030021
			public const int projectslist = 2130903073;
			
			// aapt resource value: 0x7f030022
			public const int ProjectTabLayout = 2130903074;
			
			// aapt resource value: 0x7f030055
			public const int scene_row_all_features = 2130903125;
			
			// aapt resource value: 0x7f030023
			public const int SceneCardSetupPayoffLayout = 2130903075;
			
			// aapt resource value: 0x7f030056
			public const int SceneCharacterPicker = 2130903126;
			
			// aapt resource value: 0x7f030057
			public const int SceneLocation = 2130903127;
			
			// aapt resource value: 0x7f030058
			public const int SceneSetup = 2130903128;
			
			// aapt resource value: 0x7f030024
			public const int SetupsLayout = 2130903076;
			
			// aapt resource value: 0x7f030059
			public const int SignatureListLogLineView = 2130903129;
			
			// aapt resource value: 0x7f03005a
			public const int SourceChooserAlertDialog = 2130903130;
			
			// aapt resource value: 0x7f03005b
			public const int spinner_item = 2130903131;
			
			// aapt resource value: 0x7f03005c
			public const int SpinnerItem = 2130903132;
			
			// aapt resource value: 0x7f030025
			public const int SpinnerLayout = 2130903077;
			
			// aapt resource value: 0x7f03005d
			public const int TakeOrAddImageForScreenplay = 2130903133;
			
			// aapt resource value: 0x7f030026
			public const int Test = 2130903078;
			
			// aapt resource value: 0x7f030027
			public const int TitleLoglineLayout = 2130903079;
			
			// aapt resource value: 0x7f030028
			public const int UpgradeLayout = 2130903080;
			
			// aapt resource value: 0x7f03005e
			public const int Window_AttachImageActions = 2130903134;
			
			static Layout() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout() {
			}
		}
		
		public class String {
			
			// aapt resource value: 0x7f040002
			public const int ApplicationName = 2130968578;
			
			// aapt resource value: 0x7f040083
			public const int Attachments = 2130968707;
			
			// aapt resource value: 0x7f04000b
			public const int AttachmentsLabel = 2130968587;
			
			// aapt resource value: 0x7f040010
			public const int BEAT1 = 2130968592;
			
			// aapt resource value: 0x7f040019
			public const int BEAT10 = 2130968601;
			
			// aapt resource value: 0x7f04001a
			public const int BEAT11 = 2130968602;
			
			// aapt resource value: 0x7f04001b
			public const int BEAT12 = 2130968603;
			
			// aapt resource value: 0x7f04001c
			public const int BEAT13 = 2130968604;
			
			// aapt resource value: 0x7f04001d
			public const int BEAT14 = 2130968605;
			
			// aapt resource value: 0x7f04001e
			public const int BEAT15 = 2130968606;
			
			// aapt resource value: 0x7f040011
			public const int BEAT2 = 2130968593;
			
			// aapt resource value: 0x7f040012
			public const int BEAT3 = 2130968594;
			
			// aapt resource value: 0x7f040013
			public const int BEAT4 = 2130968595;
			
			// aapt resource value: 0x7f040014
			public const int BEAT5 = 2130968596;
			
			// aapt resource value: 0x7f040015
			public const int BEAT6 = 2130968597;
			
			// aapt resource value: 0x7f040016
			public const int BEAT7 = 2130968598;
			
			// aapt resource value: 0x7f040017
			public const int BEAT8 = 2130968599;
			
			// aapt resource value: 0x7f040018
			public const int BEAT9 = 2130968600;
			
			// aapt resource value: 0x7f04001f
			public const int BOARDBEAT0 = 2130968607;
			
			// aapt resource value: 0x7f040020
			public const int BOARDBEAT1 = 2130968608;
			
			// aapt resource value: 0x7f040029
			public const int BOARDBEAT10 = 2130968617;
			
			// aapt resource value: 0x7f04002a
			public const int BOARDBEAT11 = 2130968618;
			
			// aapt resource value: 0x7f04002b
			public const int BOARDBEAT12 = 2130968619;
			
			// aapt resource value: 0x7f04002c
			public const int BOARDBEAT13 = 2130968620;
			
			// aapt resource value: 0x7f04002d
			public const int BOARDBEAT14 = 2130968621;
			
			// aapt resource value: 0x7f04002e
			public const int BOARDBEAT15 = 2130968622;
			
			// aapt resource value: 0x7f04002f
			public const int BOARDBEAT16 = 2130968623;
			
			// aapt resource value: 0x7f040030
			public const int BOARDBEAT17 = 2130968624;
			
			// aapt resource value: 0x7f040031
			public const int BOARDBEAT18 = 2130968625;
			
			// aapt resource value: 0x7f040032
			public const int BOARDBEAT19 = 2130968626;
			
			// aapt resource value: 0x7f040021
			public const int BOARDBEAT2 = 2130968609;
			
			// aapt resource value: 0x7f040033
			public const int BOARDBEAT20 = 2130968627;
			
			// aapt resource value: 0x7f040034
			public const int BOARDBEAT21 = 2130968628;
			
			// aapt resource value: 0x7f040022
			public const int BOARDBEAT3 = 2130968610;
			
			// aapt resource value: 0x7f040023
			public const int BOARDBEAT4 = 2130968611;
			
			// aapt resource value: 0x7f040024
			public const int BOARDBEAT5 = 2130968612;
			
			// aapt resource value: 0x7f040025
			public const int BOARDBEAT6 = 2130968613;
			
			// aapt resource value: 0x7f040026
			public const int BOARDBEAT7 = 2130968614;
			
			// aapt resource value: 0x7f040027
			public const int BOARDBEAT8 = 2130968615;
			
			// aapt resource value: 0x7f040028
			public const int BOARDBEAT9 = 2130968616;
			
			// aapt resource value: 0x7f040084
			public const int BeatSheet = 2130968708;
			
			// aapt resource value: 0x7f040004
			public const int BeatsLabel = 2130968580;
			
			// aapt resource value: 0x7f040085
			public const int Board = 2130968709;
			
			// aapt resource value: 0x7f040005
			public const int BoardLabel = 2130968581;
			
			// aapt resource value: 0x7f040086
			public const int Characters = 2130968710;
			
			// aapt resource value: 0x7f040007
			public const int CharactersLabel = 2130968583;
			
			// aapt resource value: 0x7f040087
			public const int ColorCodes = 2130968711;
			
			// aapt resource value: 0x7f04000e
			public const int ColorCodesLabel = 2130968590;
			
			// aapt resource value: 0x7f040037
			public const int GC1 = 2130968631;
			
			// aapt resource value: 0x7f040040
			public const int GC10 = 2130968640;
			
			// aapt resource value: 0x7f040041
			public const int GC11 = 2130968641;
			
			// aapt resource value: 0x7f040042
			public const int GC12 = 2130968642;
			
			// aapt resource value: 0x7f040043
			public const int GC13 = 2130968643;
			
			// aapt resource value: 0x7f040044
			public const int GC14 = 2130968644;
			
			// aapt resource value: 0x7f040045
			public const int GC15 = 2130968645;
			
			// aapt resource value: 0x7f040046
			public const int GC16 = 2130968646;
			
			// aapt resource value: 0x7f040047
			public const int GC17 = 2130968647;
			
			// aapt resource value: 0x7f040048
			public const int GC18 = 2130968648;
			
			// aapt resource value: 0x7f040049
			public const int GC19 = 2130968649;
			
			// aapt resource value: 0x7f040038
			public const int GC2 = 2130968632;
			
			// aapt resource value: 0x7f04004a
			public const int GC20 = 2130968650;
			
			// aapt resource value: 0x7f04004b
			public const int GC21 = 2130968651;
			
			// aapt resource value: 0x7f04004c
			public const int GC22 = 2130968652;
			
			// aapt resource value: 0x7f04004d
			public const int GC23 = 2130968653;
			
			// aapt resource value: 0x7f04004e
			public const int GC24 = 2130968654;
			
			// aapt resource value: 0x7f04004f
			public const int GC25 = 2130968655;
			
			// aapt resource value: 0x7f040050
			public const int GC26 = 2130968656;
			
			// aapt resource value: 0x7f040051
			public const int GC27 = 2130968657;
			
			// aapt resource value: 0x7f040052
			public const int GC28 = 2130968658;
			
			// aapt resource value: 0x7f040053
			public const int GC29 = 2130968659;
			
			// aapt resource value: 0x7f040039
			public const int GC3 = 2130968633;
			
			// aapt resource value: 0x7f040054
			public const int GC30 = 2130968660;
			
			// aapt resource value: 0x7f040055
			public const int GC31 = 2130968661;
			
			// aapt resource value: 0x7f040056
			public const int GC32 = 2130968662;
			
			// aapt resource value: 0x7f040057
			public const int GC33 = 2130968663;
			
			// aapt resource value: 0x7f040058
			public const int GC34 = 2130968664;
			
			// aapt resource value: 0x7f040059
			public const int GC35 = 2130968665;
			
			// aapt resource value: 0x7f04005a
			public const int GC36 = 2130968666;
			
			// aapt resource value: 0x7f04005b
			public const int GC37 = 2130968667;
			
			// aapt resource value: 0x7f04005c
			public const int GC38 = 2130968668;
			
			// aapt resource value: 0x7f04005d
			public const int GC39 = 2130968669;
			
			// aapt resource value: 0x7f04003a
			public const int GC4 = 2130968634;
			
			// aapt resource value: 0x7f04005e
			public const int GC40 = 2130968670;
			
			// aapt resource value: 0x7f04005f
			public const int GC41 = 2130968671;
			
			// aapt resource value: 0x7f040060
			public const int GC42 = 2130968672;
			
			// aapt resource value: 0x7f040061
			public const int GC43 = 2130968673;
			
			// aapt resource value: 0x7f040062
			public const int GC44 = 2130968674;
			
			// aapt resource value: 0x7f040063
			public const int GC45 = 2130968675;
			
			// aapt resource value: 0x7f040064
			public const int GC46 = 2130968676;
			
			// aapt resource value: 0x7f040065
			public const int GC47 = 2130968677;
			
			// aapt resource value: 0x7f040066
			public const int GC48 = 2130968678;
			
			// aapt resource value: 0x7f040067
			public const int GC49 = 2130968679;
			
			// aapt resource value: 0x7f04003b
			public const int GC5 = 2130968635;
			
			// aapt resource value: 0x7f040068
			public const int GC50 = 2130968680;
			
			// aapt resource value: 0x7f040069
			public const int GC51 = 2130968681;
			
			// aapt resource value: 0x7f04006a
			public const int GC52 = 2130968682;
			
			// aapt resource value: 0x7f04006b
			public const int GC53 = 2130968683;
			
			// aapt resource value: 0x7f04006c
			public const int GC54 = 2130968684;
			
			// aapt resource value: 0x7f04006d
			public const int GC55 = 2130968685;
			
			// aapt resource value: 0x7f04006e
			public const int GC56 = 2130968686;
			
			// aapt resource value: 0x7f04006f
			public const int GC57 = 2130968687;
			
			// aapt resource value: 0x7f040070
			public const int GC58 = 2130968688;
			
			// aapt resource value: 0x7f040071
			public const int GC59 = 2130968689;
			
			// aapt resource value: 0x7f04003c
			public const int GC6 = 2130968636;
			
			// aapt resource value: 0x7f040072
			public const int GC60 = 2130968690;
			
			// aapt resource value: 0x7f040073
			public const int GC61 = 2130968691;
			
			// aapt resource value: 0x7f040074
			public const int GC62 = 2130968692;
			
			// aapt resource value: 0x7f040075
			public const int GC63 = 2130968693;
			
			// aapt resource value: 0x7f040076
			public const int GC64 = 2130968694;
			
			// aapt resource value: 0x7f040077
			public const int GC65 = 2130968695;
			
			// aapt resource value: 0x7f040078
			public const int GC66 = 2130968696;
			
			// aapt resource value: 0x7f040079
			public const int GC67 = 2130968697;
			
			// aapt resource value: 0x7f04007a
			public const int GC68 = 2130968698;
			
			// aapt resource value: 0x7f04007b
			public const int GC69 = 2130968699;
			
			// aapt resource value: 0x7f04003d
			public const int GC7 = 2130968637;
			
			// aapt resource value: 0x7f04007c
			public const int GC70 = 2130968700;
			
			// aapt resource value: 0x7f04007d
			public const int GC71 = 2130968701;
			
			// aapt resource value: 0x7f04007e
			public const int GC72 = 2130968702;
			
			// aapt resource value: 0x7f04007f
			public const int GC73 = 2130968703;
			
			// aapt resource value: 0x7f040080
			public const int GC74 = 2130968704;
			
			// aapt resource value: 0x7f04003e
			public const int GC8 = 2130968638;
			
			// aapt resource value: 0x7f04003f
			public const int GC9 = 2130968639;
			
			// aapt resource value: 0x7f040088
			public const int Greenlight = 2130968712;
			
			// aapt resource value: 0x7f04000d
			public const int GreenlightLabel = 2130968589;
			
			// aapt resource value: 0x7f040001
			public const int Hello = 2130968577;
			
			// aapt resource value: 0x7f040082
			public const int LONGFORMTEMPLATE = 2130968706;
			
			// aapt resource value: 0x7f040089
			public const int LitterBox = 2130968713;
			
			// aapt resource value: 0x7f040006
			public const int LitterBoxLabel = 2130968582;
			
			// aapt resource value: 0x7f04008a
			public const int Locations = 2130968714;
			
			// aapt resource value: 0x7f040008
			public const int LocationsLabel = 2130968584;
			
			// aapt resource value: 0x7f04008b
			public const int Notes = 2130968715;
			
			// aapt resource value: 0x7f04000c
			public const int NotesLabel = 2130968588;
			
			// aapt resource value: 0x7f040035
			public const int PAGE = 2130968629;
			
			// aapt resource value: 0x7f040036
			public const int PAGES = 2130968630;
			
			// aapt resource value: 0x7f04008c
			public const int Page = 2130968716;
			
			// aapt resource value: 0x7f04008d
			public const int Pages = 2130968717;
			
			// aapt resource value: 0x7f04008e
			public const int Payoffs = 2130968718;
			
			// aapt resource value: 0x7f04000a
			public const int PayoffsLabel = 2130968586;
			
			// aapt resource value: 0x7f04008f
			public const int RecessiveLogline = 2130968719;
			
			// aapt resource value: 0x7f040090
			public const int RequestorLogline = 2130968720;
			
			// aapt resource value: 0x7f040091
			public const int SEC1CHARACTER = 2130968721;
			
			// aapt resource value: 0x7f040092
			public const int SEC1GENRE = 2130968722;
			
			// aapt resource value: 0x7f040093
			public const int SEC1HEROJOURNEY = 2130968723;
			
			// aapt resource value: 0x7f040094
			public const int SEC1PREMISE = 2130968724;
			
			// aapt resource value: 0x7f040095
			public const int SEC1Q1 = 2130968725;
			
			// aapt resource value: 0x7f040096
			public const int SEC1Q10 = 2130968726;
			
			// aapt resource value: 0x7f040097
			public const int SEC1Q11 = 2130968727;
			
			// aapt resource value: 0x7f040098
			public const int SEC1Q12 = 2130968728;
			
			// aapt resource value: 0x7f040099
			public const int SEC1Q13 = 2130968729;
			
			// aapt resource value: 0x7f04009a
			public const int SEC1Q14 = 2130968730;
			
			// aapt resource value: 0x7f04009b
			public const int SEC1Q15 = 2130968731;
			
			// aapt resource value: 0x7f04009c
			public const int SEC1Q16 = 2130968732;
			
			// aapt resource value: 0x7f04009d
			public const int SEC1Q17 = 2130968733;
			
			// aapt resource value: 0x7f04009e
			public const int SEC1Q18 = 2130968734;
			
			// aapt resource value: 0x7f04009f
			public const int SEC1Q19 = 2130968735;
			
			// aapt resource value: 0x7f0400a0
			public const int SEC1Q2 = 2130968736;
			
			// aapt resource value: 0x7f0400a1
			public const int SEC1Q20 = 2130968737;
			
			// aapt resource value: 0x7f0400a2
			public const int SEC1Q21 = 2130968738;
			
			// aapt resource value: 0x7f0400a3
			public const int SEC1Q22 = 2130968739;
			
			// aapt resource value: 0x7f0400a4
			public const int SEC1Q23 = 2130968740;
			
			// aapt resource value: 0x7f0400a5
			public const int SEC1Q24 = 2130968741;
			
			// aapt resource value: 0x7f0400a6
			public const int SEC1Q25 = 2130968742;
			
			// aapt resource value: 0x7f0400a7
			public const int SEC1Q26 = 2130968743;
			
			// aapt resource value: 0x7f0400a8
			public const int SEC1Q27 = 2130968744;
			
			// aapt resource value: 0x7f0400a9
			public const int SEC1Q28 = 2130968745;
			
			// aapt resource value: 0x7f0400aa
			public const int SEC1Q29 = 2130968746;
			
			// aapt resource value: 0x7f0400ab
			public const int SEC1Q3 = 2130968747;
			
			// aapt resource value: 0x7f0400ac
			public const int SEC1Q30 = 2130968748;
			
			// aapt resource value: 0x7f0400ad
			public const int SEC1Q31 = 2130968749;
			
			// aapt resource value: 0x7f0400ae
			public const int SEC1Q32 = 2130968750;
			
			// aapt resource value: 0x7f0400af
			public const int SEC1Q33 = 2130968751;
			
			// aapt resource value: 0x7f0400b0
			public const int SEC1Q34 = 2130968752;
			
			// aapt resource value: 0x7f0400b1
			public const int SEC1Q35 = 2130968753;
			
			// aapt resource value: 0x7f0400b2
			public const int SEC1Q36 = 2130968754;
			
			// aapt resource value: 0x7f0400b3
			public const int SEC1Q37 = 2130968755;
			
			// aapt resource value: 0x7f0400b4
			public const int SEC1Q38 = 2130968756;
			
			// aapt resource value: 0x7f0400b5
			public const int SEC1Q39 = 2130968757;
			
			// aapt resource value: 0x7f0400b6
			public const int SEC1Q4 = 2130968758;
			
			// aapt resource value: 0x7f0400b7
			public const int SEC1Q40 = 2130968759;
			
			// aapt resource value: 0x7f0400b8
			public const int SEC1Q41 = 2130968760;
			
			// aapt resource value: 0x7f0400b9
			public const int SEC1Q42 = 2130968761;
			
			// aapt resource value: 0x7f0400ba
			public const int SEC1Q43 = 2130968762;
			
			// aapt resource value: 0x7f0400bb
			public const int SEC1Q44 = 2130968763;
			
			// aapt resource value: 0x7f0400bc
			public const int SEC1Q45 = 2130968764;
			
			// aapt resource value: 0x7f0400bd
			public const int SEC1Q46 = 2130968765;
			
			// aapt resource value: 0x7f0400be
			public const int SEC1Q47 = 2130968766;
			
			// aapt resource value: 0x7f0400bf
			public const int SEC1Q48 = 2130968767;
			
			// aapt resource value: 0x7f0400c0
			public const int SEC1Q49 = 2130968768;
			
			// aapt resource value: 0x7f0400c1
			public const int SEC1Q5 = 2130968769;
			
			// aapt resource value: 0x7f0400c2
			public const int SEC1Q50 = 2130968770;
			
			// aapt resource value: 0x7f0400c3
			public const int SEC1Q51 = 2130968771;
			
			// aapt resource value: 0x7f0400c4
			public const int SEC1Q52 = 2130968772;
			
			// aapt resource value: 0x7f0400c5
			public const int SEC1Q53 = 2130968773;
			
			// aapt resource value: 0x7f0400c6
			public const int SEC1Q54 = 2130968774;
			
			// aapt resource value: 0x7f0400c7
			public const int SEC1Q55 = 2130968775;
			
			// aapt resource value: 0x7f0400c8
			public const int SEC1Q56 = 2130968776;
			
			// aapt resource value: 0x7f0400c9
			public const int SEC1Q57 = 2130968777;
			
			// aapt resource value: 0x7f0400ca
			public const int SEC1Q58 = 2130968778;
			
			// aapt resource value: 0x7f0400cb
			public const int SEC1Q59 = 2130968779;
			
			// aapt resource value: 0x7f0400cc
			public const int SEC1Q6 = 2130968780;
			
			// aapt resource value: 0x7f0400cd
			public const int SEC1Q60 = 2130968781;
			
			// aapt resource value: 0x7f0400ce
			public const int SEC1Q61 = 2130968782;
			
			// aapt resource value: 0x7f0400cf
			public const int SEC1Q7 = 2130968783;
			
			// aapt resource value: 0x7f0400d0
			public const int SEC1Q8 = 2130968784;
			
			// aapt resource value: 0x7f0400d1
			public const int SEC1Q9 = 2130968785;
			
			// aapt resource value: 0x7f0400d2
			public const int SEC1RENSAVAN = 2130968786;
			
			// aapt resource value: 0x7f0400d3
			public const int SEC1RENSAVAN1 = 2130968787;
			
			// aapt resource value: 0x7f0400d4
			public const int SEC1RENSAVAN2 = 2130968788;
			
			// aapt resource value: 0x7f0400d5
			public const int SEC1RENSAVAN3 = 2130968789;
			
			// aapt resource value: 0x7f0400d6
			public const int SEC1RENSAVAN4 = 2130968790;
			
			// aapt resource value: 0x7f0400d7
			public const int SEC1RENSAVAN5 = 2130968791;
			
			// aapt resource value: 0x7f0400d8
			public const int SEC1RENSAVAN6 = 2130968792;
			
			// aapt resource value: 0x7f0400d9
			public const int SEC1SYNOPSIS = 2130968793;
			
			// aapt resource value: 0x7f0400da
			public const int SEC1TITLE = 2130968794;
			
			// aapt resource value: 0x7f040081
			public const int SHORTFORMTEMPLATE = 2130968705;
			
			// aapt resource value: 0x7f0400db
			public const int Setups = 2130968795;
			
			// aapt resource value: 0x7f040009
			public const int SetupsLabel = 2130968585;
			
			// aapt resource value: 0x7f0400dc
			public const int TitleLogline = 2130968796;
			
			// aapt resource value: 0x7f040003
			public const int TitleLoglineTabLabel = 2130968579;
			
			// aapt resource value: 0x7f04000f
			public const int genre_prompt = 2130968591;
			
			// aapt resource value: 0x7f040000
			public const int library_name = 2130968576;
			
			static String() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String() {
			}
		}
		
		public class Style {
			
			// aapt resource value: 0x7f070000
			public const int button_text = 2131165184;
			
			// aapt resource value: 0x7f070001
			public const int label_text = 2131165185;
			
			static Style() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Style() {
			}
		}
	}
}
#pragma warning restore 1591
