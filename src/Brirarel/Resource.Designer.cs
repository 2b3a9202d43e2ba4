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
            
            // aapt resource value: 0x7f02000e
            public const int addserv = 2130837518;
            
            // aapt resource value: 0x7f02000f
            public const int addview = 2130837519;
            
            // aapt resource value: 0x7f020010
            public const int archive = 2130837520;
            
            // aapt resource value: 0x7f020011
            public const int back = 2130837521;
            
            // aapt resource value: 0x7f020012
            public const int backBtn = 2130837522;
            
            // aapt resource value: 0x7f020013
            public const int btn_off = 2130837523;
            
            // aapt resource value: 0x7f020014
            public const int btn_on = 2130837524;
            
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
            
            // aapt resource value: 0x7f02001b
            public const int connect = 2130837531;
            
            // aapt resource value: 0x7f02001c
            public const int connect_no = 2130837532;
            
            // aapt resource value: 0x7f02001d
            public const int day = 2130837533;
            
            // aapt resource value: 0x7f02001e
            public const int device = 2130837534;
            
            // aapt resource value: 0x7f02001f
            public const int device_access_secure = 2130837535;
            
            // aapt resource value: 0x7f020020
            public const int device_grey = 2130837536;
            
            // aapt resource value: 0x7f020021
            public const int div = 2130837537;
            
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
            
            // aapt resource value: 0x7f020028
            public const int fif = 2130837544;
            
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
            
            // aapt resource value: 0x7f020037
            public const int home = 2130837559;
            
            // aapt resource value: 0x7f020038
            public const int homeDisable = 2130837560;
            
            // aapt resource value: 0x7f020039
            public const int ic_dialog_alert = 2130837561;
            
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
            
            // aapt resource value: 0x7f02004c
            public const int Icon = 2130837580;
            
            // aapt resource value: 0x7f02004d
            public const int image = 2130837581;
            
            // aapt resource value: 0x7f02004e
            public const int imagebutton_selector = 2130837582;
            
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
            
            // aapt resource value: 0x7f020065
            public const int mail = 2130837605;
            
            // aapt resource value: 0x7f020066
            public const int marker = 2130837606;
            
            // aapt resource value: 0x7f020067
            public const int mc = 2130837607;
            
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
            
            // aapt resource value: 0x7f02007c
            public const int play = 2130837628;
            
            // aapt resource value: 0x7f02007d
            public const int presets = 2130837629;
            
            // aapt resource value: 0x7f02007e
            public const int presetsDisable = 2130837630;
            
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
            
            // aapt resource value: 0x7f020087
            public const int screenShotDisable = 2130837639;
            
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
            
            // aapt resource value: 0x7f02008e
            public const int serverOn = 2130837646;
            
            // aapt resource value: 0x7f02008f
            public const int six = 2130837647;
            
            // aapt resource value: 0x7f020090
            public const int six_custom = 2130837648;
            
            // aapt resource value: 0x7f020091
            public const int six_custom_g = 2130837649;
            
            // aapt resource value: 0x7f020092
            public const int six_g = 2130837650;
            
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
            
            // aapt resource value: 0x7f0200a8
            public const int Splash = 2130837672;
            
            // aapt resource value: 0x7f0200a9
            public const int Splash1 = 2130837673;
            
            // aapt resource value: 0x7f0200aa
            public const int Splash2 = 2130837674;
            
            // aapt resource value: 0x7f0200ab
            public const int stop = 2130837675;
            
            // aapt resource value: 0x7f0200ac
            public const int sym_action_add = 2130837676;
            
            // aapt resource value: 0x7f0200ad
            public const int time = 2130837677;
            
            // aapt resource value: 0x7f0200ae
            public const int timeDialog = 2130837678;
            
            // aapt resource value: 0x7f0200af
            public const int timeMenu = 2130837679;
            
            // aapt resource value: 0x7f0200b0
            public const int touch = 2130837680;
            
            // aapt resource value: 0x7f0200b1
            public const int trackPoint = 2130837681;
            
            // aapt resource value: 0x7f0200b2
            public const int two = 2130837682;
            
            // aapt resource value: 0x7f0200b3
            public const int two_g = 2130837683;
            
            // aapt resource value: 0x7f0200b4
            public const int world = 2130837684;
            
            // aapt resource value: 0x7f0200b5
            public const int zoom = 2130837685;
            
            // aapt resource value: 0x7f0200b6
            public const int zoomIn = 2130837686;
            
            // aapt resource value: 0x7f0200b7
            public const int zoomInBtnImage = 2130837687;
            
            // aapt resource value: 0x7f0200b8
            public const int zoomInSelected = 2130837688;
            
            // aapt resource value: 0x7f0200b9
            public const int zoomOut = 2130837689;
            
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
            
            // aapt resource value: 0x7f07002c
            public const int ImView1 = 2131165228;
            
            // aapt resource value: 0x7f070027
            public const int archive = 2131165223;
            
            // aapt resource value: 0x7f070011
            public const int archiveLabel = 2131165201;
            
            // aapt resource value: 0x7f07000f
            public const int back = 2131165199;
            
            // aapt resource value: 0x7f070015
            public const int backArchive = 2131165205;
            
            // aapt resource value: 0x7f070013
            public const int bottomPanel = 2131165203;
            
            // aapt resource value: 0x7f07000a
            public const int button1 = 2131165194;
            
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
            
            // aapt resource value: 0x7f070031
            public const int focusAuto = 2131165233;
            
            // aapt resource value: 0x7f070033
            public const int focusFar = 2131165235;
            
            // aapt resource value: 0x7f070032
            public const int focusNear = 2131165234;
            
            // aapt resource value: 0x7f070034
            public const int frame = 2131165236;
            
            // aapt resource value: 0x7f070012
            public const int frameLayout1 = 2131165202;
            
            // aapt resource value: 0x7f07000d
            public const int frameLayoutMain = 2131165197;
            
            // aapt resource value: 0x7f07002f
            public const int goHome = 2131165231;
            
            // aapt resource value: 0x7f07001b
            public const int imageItem = 2131165211;
            
            // aapt resource value: 0x7f070035
            public const int imageItem1 = 2131165237;
            
            // aapt resource value: 0x7f070000
            public const int imageView1 = 2131165184;
            
            // aapt resource value: 0x7f070036
            public const int layout = 2131165238;
            
            // aapt resource value: 0x7f070003
            public const int linearLayout1 = 2131165187;
            
            // aapt resource value: 0x7f070007
            public const int linearLayout2 = 2131165191;
            
            // aapt resource value: 0x7f070022
            public const int linearText = 2131165218;
            
            // aapt resource value: 0x7f070028
            public const int list = 2131165224;
            
            // aapt resource value: 0x7f070020
            public const int listView = 2131165216;
            
            // aapt resource value: 0x7f07000c
            public const int listView1 = 2131165196;
            
            // aapt resource value: 0x7f07002d
            public const int mainLayout = 2131165229;
            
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
            
            // aapt resource value: 0x7f070017
            public const int play = 2131165207;
            
            // aapt resource value: 0x7f070030
            public const int presets = 2131165232;
            
            // aapt resource value: 0x7f070026
            public const int ptz = 2131165222;
            
            // aapt resource value: 0x7f070024
            public const int screenShot = 2131165220;
            
            // aapt resource value: 0x7f070025
            public const int sound = 2131165221;
            
            // aapt resource value: 0x7f070014
            public const int speed = 2131165204;
            
            // aapt resource value: 0x7f07000b
            public const int spinner = 2131165195;
            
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
            
            // aapt resource value: 0x7f070018
            public const int time = 2131165208;
            
            // aapt resource value: 0x7f07001f
            public const int title = 2131165215;
            
            // aapt resource value: 0x7f07000e
            public const int topPanel = 2131165198;
            
            // aapt resource value: 0x7f070021
            public const int widget28 = 2131165217;
            
            // aapt resource value: 0x7f070019
            public const int widget32 = 2131165209;
            
            // aapt resource value: 0x7f07001a
            public const int widget44 = 2131165210;
            
            // aapt resource value: 0x7f07001d
            public const int widget47 = 2131165213;
            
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
            
            // aapt resource value: 0x7f030003
            public const int BaseListItem = 2130903043;
            
            // aapt resource value: 0x7f030004
            public const int CustomDialog = 2130903044;
            
            // aapt resource value: 0x7f030005
            public const int CustomListItem = 2130903045;
            
            // aapt resource value: 0x7f030006
            public const int CustomListItem1 = 2130903046;
            
            // aapt resource value: 0x7f030007
            public const int FullScreen = 2130903047;
            
            // aapt resource value: 0x7f030008
            public const int Logo = 2130903048;
            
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
            
            // aapt resource value: 0x7f030017
            public const int PtzView = 2130903063;
            
            // aapt resource value: 0x7f030018
            public const int serv = 2130903064;
            
            // aapt resource value: 0x7f030019
            public const int ServerList = 2130903065;
            
            // aapt resource value: 0x7f03001a
            public const int SpinnerListItem = 2130903066;
            
            // aapt resource value: 0x7f03001b
            public const int TabLayout = 2130903067;
            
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
