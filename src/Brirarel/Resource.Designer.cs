namespace Brirarel {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
    public partial class Resource {
        static Resource() {
            global::Android.Runtime.ResourceIdManager.UpdateIdValues();
        }
        
        public static void UpdateIdValues() {
        }
        
        public partial class Animation {
            
            // aapt resource value: 0x7f040000
            public const int animate_android = 2130968576;
            
            // aapt resource value: 0x7f040001
            public const int rotate_center = 2130968577;
            
            // aapt resource value: 0x7f040002
            public const int rotate_corner = 2130968578;
            
            static Animation() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Animation() {
            }
        }
        
        public partial class Attribute {
            static Attribute() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Attribute() {
            }
        }
        
        public partial class Drawable {
            
            // aapt resource value: 0x7f020000
            public const int _0 = 2130837504;
            
            // aapt resource value: 0x7f020001
            public const int _1 = 2130837505;
            
            // aapt resource value: 0x7f020002
            public const int _10 = 2130837506;
            
            // aapt resource value: 0x7f020003
            public const int _2 = 2130837507;
            
            // aapt resource value: 0x7f020004
            public const int _3 = 2130837508;
            
            // aapt resource value: 0x7f020005
            public const int _4 = 2130837509;
            
            // aapt resource value: 0x7f020006
            public const int _5 = 2130837510;
            
            // aapt resource value: 0x7f020007
            public const int _6 = 2130837511;
            
            // aapt resource value: 0x7f020008
            public const int _7 = 2130837512;
            
            // aapt resource value: 0x7f020009
            public const int _8 = 2130837513;
            
            // aapt resource value: 0x7f02000a
            public const int _9 = 2130837514;
            
            // aapt resource value: 0x7f02000b
            public const int action_settings = 2130837515;
            
            // aapt resource value: 0x7f02000c
            public const int action_settings_grey = 2130837516;
            
            // aapt resource value: 0x7f02000d
            public const int add = 2130837517;
            
            // aapt resource value: 0x7f0200bc
            public const int add_server = 2130837692;
            
            // aapt resource value: 0x7f0200bd
            public const int add_view = 2130837693;
            
            // aapt resource value: 0x7f02000e
            public const int addserv = 2130837518;
            
            // aapt resource value: 0x7f02000f
            public const int addview = 2130837519;
            
            // aapt resource value: 0x7f020010
            public const int archive = 2130837520;
            
            // aapt resource value: 0x7f0200be
            public const int archive_icon = 2130837694;
            
            // aapt resource value: 0x7f0200bf
            public const int arrow_down_drk = 2130837695;
            
            // aapt resource value: 0x7f0200c0
            public const int available_icon = 2130837696;
            
            // aapt resource value: 0x7f020011
            public const int back = 2130837521;
            
            // aapt resource value: 0x7f020012
            public const int backBtn = 2130837522;
            
            // aapt resource value: 0x7f020013
            public const int btn_off = 2130837523;
            
            // aapt resource value: 0x7f020014
            public const int btn_on = 2130837524;
            
            // aapt resource value: 0x7f0200c1
            public const int btnBack = 2130837697;
            
            // aapt resource value: 0x7f0200c2
            public const int btnpanel = 2130837698;
            
            // aapt resource value: 0x7f020015
            public const int buffer = 2130837525;
            
            // aapt resource value: 0x7f020016
            public const int buttonBackground = 2130837526;
            
            // aapt resource value: 0x7f020017
            public const int buttonBackground1 = 2130837527;
            
            // aapt resource value: 0x7f020018
            public const int collections_view_as_grid = 2130837528;
            
            // aapt resource value: 0x7f020019
            public const int collections_view_as_grid1 = 2130837529;
            
            // aapt resource value: 0x7f02001a
            public const int collections_view_as_grid_grey = 2130837530;
            
            // aapt resource value: 0x7f0200c3
            public const int color_base = 2130837699;
            
            // aapt resource value: 0x7f02001b
            public const int connect = 2130837531;
            
            // aapt resource value: 0x7f02001c
            public const int connect_no = 2130837532;
            
            // aapt resource value: 0x7f0200c4
            public const int control_active_ptz = 2130837700;
            
            // aapt resource value: 0x7f0200c5
            public const int control_no_active_ptz = 2130837701;
            
            // aapt resource value: 0x7f02001d
            public const int day = 2130837533;
            
            // aapt resource value: 0x7f02001e
            public const int device = 2130837534;
            
            // aapt resource value: 0x7f02001f
            public const int device_access_secure = 2130837535;
            
            // aapt resource value: 0x7f020020
            public const int device_grey = 2130837536;
            
            // aapt resource value: 0x7f0200c6
            public const int dialog_error_ico = 2130837702;
            
            // aapt resource value: 0x7f0200c7
            public const int dialog_title_background = 2130837703;
            
            // aapt resource value: 0x7f020021
            public const int div = 2130837537;
            
            // aapt resource value: 0x7f0200c8
            public const int eight1 = 2130837704;
            
            // aapt resource value: 0x7f0200c9
            public const int eight2 = 2130837705;
            
            // aapt resource value: 0x7f0200ca
            public const int eight_custom = 2130837706;
            
            // aapt resource value: 0x7f0200cb
            public const int eightbigsmall1 = 2130837707;
            
            // aapt resource value: 0x7f0200cc
            public const int eightbigsmall2 = 2130837708;
            
            // aapt resource value: 0x7f020022
            public const int eigth = 2130837538;
            
            // aapt resource value: 0x7f020023
            public const int eigth_custom = 2130837539;
            
            // aapt resource value: 0x7f020024
            public const int eigth_custom_g = 2130837540;
            
            // aapt resource value: 0x7f020025
            public const int eigth_g = 2130837541;
            
            // aapt resource value: 0x7f020026
            public const int ePanel = 2130837542;
            
            // aapt resource value: 0x7f020027
            public const int ePanelSel = 2130837543;
            
            // aapt resource value: 0x7f0200cd
            public const int err = 2130837709;
            
            // aapt resource value: 0x7f0200ce
            public const int exit = 2130837710;
            
            // aapt resource value: 0x7f020028
            public const int fif = 2130837544;
            
            // aapt resource value: 0x7f0200cf
            public const int fif1 = 2130837711;
            
            // aapt resource value: 0x7f0200d0
            public const int fif2 = 2130837712;
            
            // aapt resource value: 0x7f020029
            public const int fif_g = 2130837545;
            
            // aapt resource value: 0x7f02002a
            public const int focusAuto = 2130837546;
            
            // aapt resource value: 0x7f02002b
            public const int focusAutoDisable = 2130837547;
            
            // aapt resource value: 0x7f02002c
            public const int focusIn = 2130837548;
            
            // aapt resource value: 0x7f02002d
            public const int focusInDisable = 2130837549;
            
            // aapt resource value: 0x7f02002e
            public const int focusOut = 2130837550;
            
            // aapt resource value: 0x7f02002f
            public const int focusOutDisable = 2130837551;
            
            // aapt resource value: 0x7f020030
            public const int four = 2130837552;
            
            // aapt resource value: 0x7f0200d1
            public const int four1 = 2130837713;
            
            // aapt resource value: 0x7f0200d2
            public const int four2 = 2130837714;
            
            // aapt resource value: 0x7f020031
            public const int four_g = 2130837553;
            
            // aapt resource value: 0x7f020032
            public const int fps = 2130837554;
            
            // aapt resource value: 0x7f020033
            public const int fps1 = 2130837555;
            
            // aapt resource value: 0x7f020034
            public const int gradient = 2130837556;
            
            // aapt resource value: 0x7f020035
            public const int gradient1 = 2130837557;
            
            // aapt resource value: 0x7f020036
            public const int gradient2 = 2130837558;
            
            // aapt resource value: 0x7f0200d3
            public const int grid_15 = 2130837715;
            
            // aapt resource value: 0x7f0200d4
            public const int grid_2 = 2130837716;
            
            // aapt resource value: 0x7f0200d5
            public const int grid_4 = 2130837717;
            
            // aapt resource value: 0x7f0200d6
            public const int grid_6_v1 = 2130837718;
            
            // aapt resource value: 0x7f0200d7
            public const int grid_6_v2 = 2130837719;
            
            // aapt resource value: 0x7f0200d8
            public const int grid_8 = 2130837720;
            
            // aapt resource value: 0x7f0200d9
            public const int grid_8_v1 = 2130837721;
            
            // aapt resource value: 0x7f020037
            public const int home = 2130837559;
            
            // aapt resource value: 0x7f020038
            public const int homeDisable = 2130837560;
            
            // aapt resource value: 0x7f0200da
            public const int ic_action_compose = 2130837722;
            
            // aapt resource value: 0x7f0200db
            public const int ic_action_globe = 2130837723;
            
            // aapt resource value: 0x7f020039
            public const int ic_dialog_alert = 2130837561;
            
            // aapt resource value: 0x7f0200dc
            public const int ic_launcher = 2130837724;
            
            // aapt resource value: 0x7f02003a
            public const int ic_media_play = 2130837562;
            
            // aapt resource value: 0x7f02003b
            public const int ic_media_stop = 2130837563;
            
            // aapt resource value: 0x7f02003c
            public const int ic_menu_add = 2130837564;
            
            // aapt resource value: 0x7f02003d
            public const int ic_menu_back = 2130837565;
            
            // aapt resource value: 0x7f02003e
            public const int ic_menu_close_clear_cancel = 2130837566;
            
            // aapt resource value: 0x7f02003f
            public const int ic_menu_delete = 2130837567;
            
            // aapt resource value: 0x7f020040
            public const int ic_menu_edit = 2130837568;
            
            // aapt resource value: 0x7f020041
            public const int ic_menu_find = 2130837569;
            
            // aapt resource value: 0x7f020042
            public const int ic_menu_info_details = 2130837570;
            
            // aapt resource value: 0x7f020043
            public const int ic_menu_more = 2130837571;
            
            // aapt resource value: 0x7f020044
            public const int ic_menu_play_clip = 2130837572;
            
            // aapt resource value: 0x7f020045
            public const int ic_menu_save = 2130837573;
            
            // aapt resource value: 0x7f0200dd
            public const int ic_menu_screanshot = 2130837725;
            
            // aapt resource value: 0x7f020046
            public const int ic_menu_search_holo_dark = 2130837574;
            
            // aapt resource value: 0x7f020047
            public const int ic_menu_zoom = 2130837575;
            
            // aapt resource value: 0x7f020048
            public const int ic_option_views = 2130837576;
            
            // aapt resource value: 0x7f020049
            public const int ic_server_views = 2130837577;
            
            // aapt resource value: 0x7f02004a
            public const int ic_sysbar = 2130837578;
            
            // aapt resource value: 0x7f02004b
            public const int ic_tab_views = 2130837579;
            
            // aapt resource value: 0x7f0200de
            public const int ICManualPtzFocusAutoGreen = 2130837726;
            
            // aapt resource value: 0x7f0200df
            public const int ICManualPtzFocusAutoRed = 2130837727;
            
            // aapt resource value: 0x7f0200e0
            public const int ICManualPtzFocusMinGreen = 2130837728;
            
            // aapt resource value: 0x7f0200e1
            public const int ICManualPtzFocusMinRed = 2130837729;
            
            // aapt resource value: 0x7f0200e2
            public const int ICManualPtzFocusPlusGreen = 2130837730;
            
            // aapt resource value: 0x7f0200e3
            public const int ICManualPtzFocusPlusRed = 2130837731;
            
            // aapt resource value: 0x7f0200e4
            public const int ICManualPtzHome = 2130837732;
            
            // aapt resource value: 0x7f0200e5
            public const int ICManualPtzHomeRed = 2130837733;
            
            // aapt resource value: 0x7f0200e6
            public const int ICManualPtzPresetGreen = 2130837734;
            
            // aapt resource value: 0x7f0200e7
            public const int ICManualPtzPresetRed = 2130837735;
            
            // aapt resource value: 0x7f0200e8
            public const int ICManualPtzStreamGreen = 2130837736;
            
            // aapt resource value: 0x7f0200e9
            public const int ICMoveToMode = 2130837737;
            
            // aapt resource value: 0x7f0200ea
            public const int ICMoveToModeRed = 2130837738;
            
            // aapt resource value: 0x7f0200eb
            public const int ICMoveToModeSelected = 2130837739;
            
            // aapt resource value: 0x7f02004c
            public const int Icon = 2130837580;
            
            // aapt resource value: 0x7f0200ec
            public const int icon = 2130837740;
            
            // aapt resource value: 0x7f0200ed
            public const int icon_mute = 2130837741;
            
            // aapt resource value: 0x7f0200ee
            public const int icon_screenshot = 2130837742;
            
            // aapt resource value: 0x7f02004d
            public const int image = 2130837581;
            
            // aapt resource value: 0x7f0200ef
            public const int image1 = 2130837743;
            
            // aapt resource value: 0x7f02004e
            public const int imagebutton_selector = 2130837582;
            
            // aapt resource value: 0x7f0200f0
            public const int info = 2130837744;
            
            // aapt resource value: 0x7f0200f1
            public const int info_icon = 2130837745;
            
            // aapt resource value: 0x7f02004f
            public const int joystickBackground = 2130837583;
            
            // aapt resource value: 0x7f020050
            public const int list_pressed_holo_light = 2130837584;
            
            // aapt resource value: 0x7f020051
            public const int list_selector_background_btn15 = 2130837585;
            
            // aapt resource value: 0x7f020052
            public const int list_selector_background_btn2 = 2130837586;
            
            // aapt resource value: 0x7f020053
            public const int list_selector_background_btn4 = 2130837587;
            
            // aapt resource value: 0x7f020054
            public const int list_selector_background_btn6 = 2130837588;
            
            // aapt resource value: 0x7f020055
            public const int list_selector_background_btn8 = 2130837589;
            
            // aapt resource value: 0x7f020056
            public const int list_selector_background_ePanel = 2130837590;
            
            // aapt resource value: 0x7f020057
            public const int list_selector_background_sPanel = 2130837591;
            
            // aapt resource value: 0x7f020058
            public const int list_selector_background_Tr = 2130837592;
            
            // aapt resource value: 0x7f020059
            public const int list_selector_background_transition_holo_light = 2130837593;
            
            // aapt resource value: 0x7f02005a
            public const int list_selector_btn15 = 2130837594;
            
            // aapt resource value: 0x7f02005b
            public const int list_selector_btn2 = 2130837595;
            
            // aapt resource value: 0x7f02005c
            public const int list_selector_btn4 = 2130837596;
            
            // aapt resource value: 0x7f02005d
            public const int list_selector_btn6 = 2130837597;
            
            // aapt resource value: 0x7f02005e
            public const int list_selector_btn8 = 2130837598;
            
            // aapt resource value: 0x7f02005f
            public const int list_selector_disabled_holo_light = 2130837599;
            
            // aapt resource value: 0x7f020060
            public const int list_selector_ePanel = 2130837600;
            
            // aapt resource value: 0x7f020061
            public const int list_selector_holo_light = 2130837601;
            
            // aapt resource value: 0x7f020062
            public const int list_selector_sPanel = 2130837602;
            
            // aapt resource value: 0x7f020063
            public const int list_selector_Tr = 2130837603;
            
            // aapt resource value: 0x7f020064
            public const int Brirarel = 2130837604;
            
            // aapt resource value: 0x7f0200f2
            public const int logo = 2130837746;
            
            // aapt resource value: 0x7f0200f3
            public const int logo_callevel = 2130837747;
            
            // aapt resource value: 0x7f0200f4
            public const int LOUPE = 2130837748;
            
            // aapt resource value: 0x7f020065
            public const int mail = 2130837605;
            
            // aapt resource value: 0x7f020066
            public const int marker = 2130837606;
            
            // aapt resource value: 0x7f020067
            public const int mc = 2130837607;
            
            // aapt resource value: 0x7f0200f5
            public const int menu_debuginfo = 2130837749;
            
            // aapt resource value: 0x7f020068
            public const int menu_more = 2130837608;
            
            // aapt resource value: 0x7f020069
            public const int moveTo = 2130837609;
            
            // aapt resource value: 0x7f02006a
            public const int moveToDisable = 2130837610;
            
            // aapt resource value: 0x7f02006b
            public const int moveToPress = 2130837611;
            
            // aapt resource value: 0x7f02006c
            public const int myadd = 2130837612;
            
            // aapt resource value: 0x7f0200f6
            public const int NoSoundButton = 2130837750;
            
            // aapt resource value: 0x7f0200f7
            public const int one_eigth = 2130837751;
            
            // aapt resource value: 0x7f0200f8
            public const int one_four = 2130837752;
            
            // aapt resource value: 0x7f0200f9
            public const int one_six = 2130837753;
            
            // aapt resource value: 0x7f0200fa
            public const int one_two = 2130837754;
            
            // aapt resource value: 0x7f02006d
            public const int options = 2130837613;
            
            // aapt resource value: 0x7f02006e
            public const int panelbut15 = 2130837614;
            
            // aapt resource value: 0x7f02006f
            public const int panelbut2 = 2130837615;
            
            // aapt resource value: 0x7f020070
            public const int panelbut4 = 2130837616;
            
            // aapt resource value: 0x7f020071
            public const int panelbut6 = 2130837617;
            
            // aapt resource value: 0x7f020072
            public const int panelbut8 = 2130837618;
            
            // aapt resource value: 0x7f020073
            public const int panelbut8c = 2130837619;
            
            // aapt resource value: 0x7f020074
            public const int panelButton15 = 2130837620;
            
            // aapt resource value: 0x7f020075
            public const int panelButton2 = 2130837621;
            
            // aapt resource value: 0x7f020076
            public const int panelButton4 = 2130837622;
            
            // aapt resource value: 0x7f020077
            public const int panelButton6 = 2130837623;
            
            // aapt resource value: 0x7f020078
            public const int panelButton8 = 2130837624;
            
            // aapt resource value: 0x7f020079
            public const int panelButtonE = 2130837625;
            
            // aapt resource value: 0x7f02007a
            public const int panelButtonS = 2130837626;
            
            // aapt resource value: 0x7f02007b
            public const int panelTr = 2130837627;
            
            // aapt resource value: 0x7f0200fb
            public const int PhotoIcon = 2130837755;
            
            // aapt resource value: 0x7f02007c
            public const int play = 2130837628;
            
            // aapt resource value: 0x7f0200fc
            public const int play_c = 2130837756;
            
            // aapt resource value: 0x7f0200fd
            public const int PresetItem = 2130837757;
            
            // aapt resource value: 0x7f02007d
            public const int presets = 2130837629;
            
            // aapt resource value: 0x7f02007e
            public const int presetsDisable = 2130837630;
            
            // aapt resource value: 0x7f0200fe
            public const int proba = 2130837758;
            
            // aapt resource value: 0x7f02007f
            public const int ptz = 2130837631;
            
            // aapt resource value: 0x7f020080
            public const int ptzDisable = 2130837632;
            
            // aapt resource value: 0x7f020081
            public const int refresh = 2130837633;
            
            // aapt resource value: 0x7f020082
            public const int reset = 2130837634;
            
            // aapt resource value: 0x7f020083
            public const int rotate = 2130837635;
            
            // aapt resource value: 0x7f020084
            public const int round_more = 2130837636;
            
            // aapt resource value: 0x7f020085
            public const int screenShot = 2130837637;
            
            // aapt resource value: 0x7f020086
            public const int screenShot1 = 2130837638;
            
            // aapt resource value: 0x7f0200ff
            public const int screenshot_icon = 2130837759;
            
            // aapt resource value: 0x7f020087
            public const int screenShotDisable = 2130837639;
            
            // aapt resource value: 0x7f020100
            public const int screenshotnoactive_icon = 2130837760;
            
            // aapt resource value: 0x7f020088
            public const int selectbut15 = 2130837640;
            
            // aapt resource value: 0x7f020089
            public const int selectbut2 = 2130837641;
            
            // aapt resource value: 0x7f02008a
            public const int selectbut4 = 2130837642;
            
            // aapt resource value: 0x7f02008b
            public const int selectbut6 = 2130837643;
            
            // aapt resource value: 0x7f02008c
            public const int selectbut8 = 2130837644;
            
            // aapt resource value: 0x7f02008d
            public const int server = 2130837645;
            
            // aapt resource value: 0x7f020101
            public const int server1 = 2130837761;
            
            // aapt resource value: 0x7f020102
            public const int server_lock = 2130837762;
            
            // aapt resource value: 0x7f020103
            public const int server_on = 2130837763;
            
            // aapt resource value: 0x7f02008e
            public const int serverOn = 2130837646;
            
            // aapt resource value: 0x7f020104
            public const int sett1 = 2130837764;
            
            // aapt resource value: 0x7f02008f
            public const int six = 2130837647;
            
            // aapt resource value: 0x7f020105
            public const int six1 = 2130837765;
            
            // aapt resource value: 0x7f020106
            public const int six2 = 2130837766;
            
            // aapt resource value: 0x7f020090
            public const int six_custom = 2130837648;
            
            // aapt resource value: 0x7f020091
            public const int six_custom_g = 2130837649;
            
            // aapt resource value: 0x7f020092
            public const int six_g = 2130837650;
            
            // aapt resource value: 0x7f020107
            public const int sixbigbig2 = 2130837767;
            
            // aapt resource value: 0x7f020108
            public const int sixbigsmall = 2130837768;
            
            // aapt resource value: 0x7f020093
            public const int size = 2130837651;
            
            // aapt resource value: 0x7f020094
            public const int sliderBackground = 2130837652;
            
            // aapt resource value: 0x7f020095
            public const int sliderPoint = 2130837653;
            
            // aapt resource value: 0x7f020096
            public const int sound = 2130837654;
            
            // aapt resource value: 0x7f020097
            public const int sound_off = 2130837655;
            
            // aapt resource value: 0x7f020098
            public const int soundDisable = 2130837656;
            
            // aapt resource value: 0x7f020109
            public const int SoundOff = 2130837769;
            
            // aapt resource value: 0x7f02010a
            public const int SoundOn = 2130837770;
            
            // aapt resource value: 0x7f020099
            public const int soundW = 2130837657;
            
            // aapt resource value: 0x7f02009a
            public const int soundWOff = 2130837658;
            
            // aapt resource value: 0x7f02009b
            public const int soundWOffSmall = 2130837659;
            
            // aapt resource value: 0x7f02009c
            public const int soundWSmall = 2130837660;
            
            // aapt resource value: 0x7f02009d
            public const int sPanel = 2130837661;
            
            // aapt resource value: 0x7f02009e
            public const int sPanelSel = 2130837662;
            
            // aapt resource value: 0x7f02009f
            public const int Spedometer01 = 2130837663;
            
            // aapt resource value: 0x7f0200a0
            public const int Spedometer02 = 2130837664;
            
            // aapt resource value: 0x7f0200a1
            public const int Spedometer05 = 2130837665;
            
            // aapt resource value: 0x7f0200a2
            public const int Spedometer1 = 2130837666;
            
            // aapt resource value: 0x7f0200a3
            public const int Spedometer10 = 2130837667;
            
            // aapt resource value: 0x7f0200a4
            public const int Spedometer2 = 2130837668;
            
            // aapt resource value: 0x7f0200a5
            public const int Spedometer20 = 2130837669;
            
            // aapt resource value: 0x7f0200a6
            public const int Spedometer5 = 2130837670;
            
            // aapt resource value: 0x7f0200a7
            public const int speed = 2130837671;
            
            // aapt resource value: 0x7f02010b
            public const int speed_01 = 2130837771;
            
            // aapt resource value: 0x7f02010c
            public const int speed_02 = 2130837772;
            
            // aapt resource value: 0x7f02010d
            public const int speed_05 = 2130837773;
            
            // aapt resource value: 0x7f02010e
            public const int speed_1 = 2130837774;
            
            // aapt resource value: 0x7f02010f
            public const int speed_10 = 2130837775;
            
            // aapt resource value: 0x7f020110
            public const int speed_2 = 2130837776;
            
            // aapt resource value: 0x7f020111
            public const int speed_20 = 2130837777;
            
            // aapt resource value: 0x7f020112
            public const int speed_5 = 2130837778;
            
            // aapt resource value: 0x7f0200a8
            public const int Splash = 2130837672;
            
            // aapt resource value: 0x7f0200a9
            public const int Splash1 = 2130837673;
            
            // aapt resource value: 0x7f0200aa
            public const int Splash2 = 2130837674;
            
            // aapt resource value: 0x7f0200ab
            public const int stop = 2130837675;
            
            // aapt resource value: 0x7f020113
            public const int stream = 2130837779;
            
            // aapt resource value: 0x7f0200ac
            public const int sym_action_add = 2130837676;
            
            // aapt resource value: 0x7f020114
            public const int tab_divider = 2130837780;
            
            // aapt resource value: 0x7f020115
            public const int tabon = 2130837781;
            
            // aapt resource value: 0x7f020116
            public const int tabselect = 2130837782;
            
            // aapt resource value: 0x7f020117
            public const int ten_five = 2130837783;
            
            // aapt resource value: 0x7f020118
            public const int test = 2130837784;
            
            // aapt resource value: 0x7f0200ad
            public const int time = 2130837677;
            
            // aapt resource value: 0x7f0200ae
            public const int timeDialog = 2130837678;
            
            // aapt resource value: 0x7f0200af
            public const int timeMenu = 2130837679;
            
            // aapt resource value: 0x7f020119
            public const int title_channel = 2130837785;
            
            // aapt resource value: 0x7f0200b0
            public const int touch = 2130837680;
            
            // aapt resource value: 0x7f02011a
            public const int Touch = 2130837786;
            
            // aapt resource value: 0x7f0200b1
            public const int trackPoint = 2130837681;
            
            // aapt resource value: 0x7f0200b2
            public const int two = 2130837682;
            
            // aapt resource value: 0x7f02011b
            public const int two1 = 2130837787;
            
            // aapt resource value: 0x7f02011c
            public const int two2 = 2130837788;
            
            // aapt resource value: 0x7f0200b3
            public const int two_g = 2130837683;
            
            // aapt resource value: 0x7f02011d
            public const int view_15 = 2130837789;
            
            // aapt resource value: 0x7f02011e
            public const int view_2 = 2130837790;
            
            // aapt resource value: 0x7f02011f
            public const int view_4 = 2130837791;
            
            // aapt resource value: 0x7f020120
            public const int view_6 = 2130837792;
            
            // aapt resource value: 0x7f020121
            public const int view_6_v2 = 2130837793;
            
            // aapt resource value: 0x7f020122
            public const int view_8 = 2130837794;
            
            // aapt resource value: 0x7f020123
            public const int view_8_pic1 = 2130837795;
            
            // aapt resource value: 0x7f020124
            public const int volumeoff = 2130837796;
            
            // aapt resource value: 0x7f020125
            public const int volumeoff_small = 2130837797;
            
            // aapt resource value: 0x7f020126
            public const int volumeon = 2130837798;
            
            // aapt resource value: 0x7f020127
            public const int volumeon_small = 2130837799;
            
            // aapt resource value: 0x7f0200b4
            public const int world = 2130837684;
            
            // aapt resource value: 0x7f0200b5
            public const int zoom = 2130837685;
            
            // aapt resource value: 0x7f020128
            public const int zoom_ic = 2130837800;
            
            // aapt resource value: 0x7f020129
            public const int zoom_icon = 2130837801;
            
            // aapt resource value: 0x7f02012a
            public const int zoom_item_icon = 2130837802;
            
            // aapt resource value: 0x7f0200b6
            public const int zoomIn = 2130837686;
            
            // aapt resource value: 0x7f02012b
            public const int ZoomIn = 2130837803;
            
            // aapt resource value: 0x7f0200b7
            public const int zoomInBtnImage = 2130837687;
            
            // aapt resource value: 0x7f0200b8
            public const int zoomInSelected = 2130837688;
            
            // aapt resource value: 0x7f0200b9
            public const int zoomOut = 2130837689;
            
            // aapt resource value: 0x7f02012c
            public const int ZoomOut = 2130837804;
            
            // aapt resource value: 0x7f0200ba
            public const int zoomOutBtnImage = 2130837690;
            
            // aapt resource value: 0x7f0200bb
            public const int zoomOutSelected = 2130837691;
            
            static Drawable() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Drawable() {
            }
        }
        
        public partial class Id {
            
            // aapt resource value: 0x7f070039
            public const int BackBtn = 2131165241;
            
            // aapt resource value: 0x7f07003a
            public const int ButtonAutoFocus = 2131165242;
            
            // aapt resource value: 0x7f07003b
            public const int ButtonFocusFar = 2131165243;
            
            // aapt resource value: 0x7f07003c
            public const int ButtonFocusNear = 2131165244;
            
            // aapt resource value: 0x7f07003d
            public const int ButtonHome = 2131165245;
            
            // aapt resource value: 0x7f07003e
            public const int ButtonMoveToMode = 2131165246;
            
            // aapt resource value: 0x7f07003f
            public const int ButtonPresets = 2131165247;
            
            // aapt resource value: 0x7f070040
            public const int CameraName = 2131165248;
            
            // aapt resource value: 0x7f070041
            public const int CheckablelistView1 = 2131165249;
            
            // aapt resource value: 0x7f07002c
            public const int ImView1 = 2131165228;
            
            // aapt resource value: 0x7f070042
            public const int OptionsBtn = 2131165250;
            
            // aapt resource value: 0x7f070043
            public const int PtzVideoViewContainer = 2131165251;
            
            // aapt resource value: 0x7f070044
            public const int TextToast = 2131165252;
            
            // aapt resource value: 0x7f070045
            public const int TextViewTitle = 2131165253;
            
            // aapt resource value: 0x7f070027
            public const int archive = 2131165223;
            
            // aapt resource value: 0x7f070046
            public const int archiveButton = 2131165254;
            
            // aapt resource value: 0x7f070047
            public const int archiveCamControlsLayout = 2131165255;
            
            // aapt resource value: 0x7f070011
            public const int archiveLabel = 2131165201;
            
            // aapt resource value: 0x7f07000f
            public const int back = 2131165199;
            
            // aapt resource value: 0x7f070015
            public const int backArchive = 2131165205;
            
            // aapt resource value: 0x7f070048
            public const int backButton = 2131165256;
            
            // aapt resource value: 0x7f070013
            public const int bottomPanel = 2131165203;
            
            // aapt resource value: 0x7f07000a
            public const int button1 = 2131165194;
            
            // aapt resource value: 0x7f070049
            public const int buttonArchiveStop = 2131165257;
            
            // aapt resource value: 0x7f07004a
            public const int buttonLimit = 2131165258;
            
            // aapt resource value: 0x7f07004b
            public const int buttonOptions = 2131165259;
            
            // aapt resource value: 0x7f07004c
            public const int calendarButton = 2131165260;
            
            // aapt resource value: 0x7f070038
            public const int custombutton = 2131165240;
            
            // aapt resource value: 0x7f070002
            public const int editText0 = 2131165186;
            
            // aapt resource value: 0x7f070004
            public const int editText1 = 2131165188;
            
            // aapt resource value: 0x7f070005
            public const int editText2 = 2131165189;
            
            // aapt resource value: 0x7f070008
            public const int editText3 = 2131165192;
            
            // aapt resource value: 0x7f070009
            public const int editText4 = 2131165193;
            
            // aapt resource value: 0x7f07004d
            public const int etNewViewName = 2131165261;
            
            // aapt resource value: 0x7f070031
            public const int focusAuto = 2131165233;
            
            // aapt resource value: 0x7f070033
            public const int focusFar = 2131165235;
            
            // aapt resource value: 0x7f070032
            public const int focusNear = 2131165234;
            
            // aapt resource value: 0x7f070034
            public const int frame = 2131165236;
            
            // aapt resource value: 0x7f07004e
            public const int frameLayout = 2131165262;
            
            // aapt resource value: 0x7f070012
            public const int frameLayout1 = 2131165202;
            
            // aapt resource value: 0x7f07000d
            public const int frameLayoutMain = 2131165197;
            
            // aapt resource value: 0x7f07004f
            public const int frame_container_fs = 2131165263;
            
            // aapt resource value: 0x7f07002f
            public const int goHome = 2131165231;
            
            // aapt resource value: 0x7f07001b
            public const int imageItem = 2131165211;
            
            // aapt resource value: 0x7f070035
            public const int imageItem1 = 2131165237;
            
            // aapt resource value: 0x7f070000
            public const int imageView1 = 2131165184;
            
            // aapt resource value: 0x7f070050
            public const int imgLogo = 2131165264;
            
            // aapt resource value: 0x7f070051
            public const int itemName = 2131165265;
            
            // aapt resource value: 0x7f070036
            public const int layout = 2131165238;
            
            // aapt resource value: 0x7f070052
            public const int linear2 = 2131165266;
            
            // aapt resource value: 0x7f070003
            public const int linearLayout1 = 2131165187;
            
            // aapt resource value: 0x7f070007
            public const int linearLayout2 = 2131165191;
            
            // aapt resource value: 0x7f070053
            public const int linearLayoutTop = 2131165267;
            
            // aapt resource value: 0x7f070022
            public const int linearText = 2131165218;
            
            // aapt resource value: 0x7f070028
            public const int list = 2131165224;
            
            // aapt resource value: 0x7f070020
            public const int listView = 2131165216;
            
            // aapt resource value: 0x7f07000c
            public const int listView1 = 2131165196;
            
            // aapt resource value: 0x7f070054
            public const int list_frame = 2131165268;
            
            // aapt resource value: 0x7f070055
            public const int llToast = 2131165269;
            
            // aapt resource value: 0x7f070056
            public const int lstView = 2131165270;
            
            // aapt resource value: 0x7f070057
            public const int lw_template = 2131165271;
            
            // aapt resource value: 0x7f07002d
            public const int mainLayout = 2131165229;
            
            // aapt resource value: 0x7f070058
            public const int main_image = 2131165272;
            
            // aapt resource value: 0x7f07002e
            public const int moveTo = 2131165230;
            
            // aapt resource value: 0x7f070037
            public const int notification = 2131165239;
            
            // aapt resource value: 0x7f070029
            public const int numberPicker = 2131165225;
            
            // aapt resource value: 0x7f07002a
            public const int numberPicker1 = 2131165226;
            
            // aapt resource value: 0x7f07002b
            public const int numberPicker2 = 2131165227;
            
            // aapt resource value: 0x7f070010
            public const int options = 2131165200;
            
            // aapt resource value: 0x7f070059
            public const int optionsButton = 2131165273;
            
            // aapt resource value: 0x7f070017
            public const int play = 2131165207;
            
            // aapt resource value: 0x7f07005a
            public const int play_backward = 2131165274;
            
            // aapt resource value: 0x7f07005b
            public const int play_forward = 2131165275;
            
            // aapt resource value: 0x7f070030
            public const int presets = 2131165232;
            
            // aapt resource value: 0x7f070026
            public const int ptz = 2131165222;
            
            // aapt resource value: 0x7f07005c
            public const int ptzButton = 2131165276;
            
            // aapt resource value: 0x7f070024
            public const int screenShot = 2131165220;
            
            // aapt resource value: 0x7f07005d
            public const int screenShotButton = 2131165277;
            
            // aapt resource value: 0x7f07005e
            public const int serverAddress = 2131165278;
            
            // aapt resource value: 0x7f070025
            public const int sound = 2131165221;
            
            // aapt resource value: 0x7f07005f
            public const int soundButton = 2131165279;
            
            // aapt resource value: 0x7f070014
            public const int speed = 2131165204;
            
            // aapt resource value: 0x7f07000b
            public const int spinner = 2131165195;
            
            // aapt resource value: 0x7f070060
            public const int spinnerList = 2131165280;
            
            // aapt resource value: 0x7f070016
            public const int stop = 2131165206;
            
            // aapt resource value: 0x7f070023
            public const int textBottom = 2131165219;
            
            // aapt resource value: 0x7f07001e
            public const int textRigth = 2131165214;
            
            // aapt resource value: 0x7f07001c
            public const int textTop = 2131165212;
            
            // aapt resource value: 0x7f070001
            public const int textView1 = 2131165185;
            
            // aapt resource value: 0x7f070006
            public const int textView2 = 2131165190;
            
            // aapt resource value: 0x7f070061
            public const int textViewCameraName = 2131165281;
            
            // aapt resource value: 0x7f070018
            public const int time = 2131165208;
            
            // aapt resource value: 0x7f07001f
            public const int title = 2131165215;
            
            // aapt resource value: 0x7f070062
            public const int title_control = 2131165282;
            
            // aapt resource value: 0x7f07000e
            public const int topPanel = 2131165198;
            
            // aapt resource value: 0x7f070063
            public const int tv_title_list = 2131165283;
            
            // aapt resource value: 0x7f070064
            public const int txtBrirarelWeb = 2131165284;
            
            // aapt resource value: 0x7f070065
            public const int txtVersion = 2131165285;
            
            // aapt resource value: 0x7f070021
            public const int widget28 = 2131165217;
            
            // aapt resource value: 0x7f070019
            public const int widget32 = 2131165209;
            
            // aapt resource value: 0x7f07001a
            public const int widget44 = 2131165210;
            
            // aapt resource value: 0x7f07001d
            public const int widget47 = 2131165213;
            
            // aapt resource value: 0x7f070066
            public const int zoomControlsLayout = 2131165286;
            
            static Id() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Id() {
            }
        }
        
        public partial class Layout {
            
            // aapt resource value: 0x7f030000
            public const int AddServer = 2130903040;
            
            // aapt resource value: 0x7f030001
            public const int AddView = 2130903041;
            
            // aapt resource value: 0x7f030002
            public const int Archive = 2130903042;
            
            // aapt resource value: 0x7f03001e
            public const int archive = 2130903070;
            
            // aapt resource value: 0x7f030003
            public const int BaseListItem = 2130903043;
            
            // aapt resource value: 0x7f03001f
            public const int checkedtext = 2130903071;
            
            // aapt resource value: 0x7f030004
            public const int CustomDialog = 2130903044;
            
            // aapt resource value: 0x7f030005
            public const int CustomListItem = 2130903045;
            
            // aapt resource value: 0x7f030006
            public const int CustomListItem1 = 2130903046;
            
            // aapt resource value: 0x7f030007
            public const int FullScreen = 2130903047;
            
            // aapt resource value: 0x7f030020
            public const int fullscreen_layout = 2130903072;
            
            // aapt resource value: 0x7f030021
            public const int Grider = 2130903073;
            
            // aapt resource value: 0x7f030022
            public const int IconBack = 2130903074;
            
            // aapt resource value: 0x7f030023
            public const int IconFoward = 2130903075;
            
            // aapt resource value: 0x7f030024
            public const int listview = 2130903076;
            
            // aapt resource value: 0x7f030008
            public const int Logo = 2130903048;
            
            // aapt resource value: 0x7f030025
            public const int logo_view = 2130903077;
            
            // aapt resource value: 0x7f030009
            public const int LView = 2130903049;
            
            // aapt resource value: 0x7f03000a
            public const int NumberPickerDialog = 2130903050;
            
            // aapt resource value: 0x7f03000b
            public const int option = 2130903051;
            
            // aapt resource value: 0x7f03000c
            public const int optionLayout = 2130903052;
            
            // aapt resource value: 0x7f03000d
            public const int pref_buff_image = 2130903053;
            
            // aapt resource value: 0x7f03000e
            public const int pref_custom_image = 2130903054;
            
            // aapt resource value: 0x7f03000f
            public const int pref_email_widget = 2130903055;
            
            // aapt resource value: 0x7f030010
            public const int pref_fps1_image = 2130903056;
            
            // aapt resource value: 0x7f030011
            public const int pref_fps_image = 2130903057;
            
            // aapt resource value: 0x7f030012
            public const int pref_language_image = 2130903058;
            
            // aapt resource value: 0x7f030013
            public const int pref_mc_image = 2130903059;
            
            // aapt resource value: 0x7f030014
            public const int pref_reset_image = 2130903060;
            
            // aapt resource value: 0x7f030015
            public const int pref_rotate_image = 2130903061;
            
            // aapt resource value: 0x7f030016
            public const int pref_size_image = 2130903062;
            
            // aapt resource value: 0x7f030026
            public const int ptz = 2130903078;
            
            // aapt resource value: 0x7f030017
            public const int PtzView = 2130903063;
            
            // aapt resource value: 0x7f030018
            public const int serv = 2130903064;
            
            // aapt resource value: 0x7f030019
            public const int ServerList = 2130903065;
            
            // aapt resource value: 0x7f030027
            public const int ServersListItem = 2130903079;
            
            // aapt resource value: 0x7f030028
            public const int spinner_list = 2130903080;
            
            // aapt resource value: 0x7f03001a
            public const int SpinnerListItem = 2130903066;
            
            // aapt resource value: 0x7f03001b
            public const int TabLayout = 2130903067;
            
            // aapt resource value: 0x7f030029
            public const int TabWidget = 2130903081;
            
            // aapt resource value: 0x7f03002a
            public const int time_picker = 2130903082;
            
            // aapt resource value: 0x7f03002b
            public const int TitledListViewTemplate = 2130903083;
            
            // aapt resource value: 0x7f03001c
            public const int toast = 2130903068;
            
            // aapt resource value: 0x7f03001d
            public const int views = 2130903069;
            
            static Layout() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Layout() {
            }
        }
        
        public partial class Style {
            
            // aapt resource value: 0x7f060003
            public const int AlertDialogCustom = 2131099651;
            
            // aapt resource value: 0x7f060002
            public const int Theme_Fullscreen = 2131099650;
            
            // aapt resource value: 0x7f060001
            public const int Theme_NotFullscreen = 2131099649;
            
            // aapt resource value: 0x7f060000
            public const int Theme_Splash = 2131099648;
            
            static Style() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Style() {
            }
        }
        
        public partial class Xml {
            
            // aapt resource value: 0x7f050001
            public const int ChannelOption = 2131034113;
            
            // aapt resource value: 0x7f050000
            public const int settings = 2131034112;
            
            static Xml() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Xml() {
            }
        }
    }
}
