using Xamarin.Forms;
using System.Reflection;
using System.Text;
using CompactUtilities;

namespace CompactStyles
{
	public class Colors
	{
		// new BLUE
        //Vallara BLUE: #2E2B40 == RGB(46,43,64)
        //Vallara BLUE – 33% (lighter): #686482
        //Vallara BLUE – 15% (light):  #4C4765
        //Vallara BLUE + 25% (darker): #211D3B
        //Vallara BLUE + 50% (darkest): #14102D

        //BRIGHT BLUE V2
        //Vallara BRIGHT BLUE: #453B80 == RGB(69,59,128)
        //Vallara BRIGHT BLUE – 33% (lighter): #aea8cf
        //Vallara BRIGHT BLUE – 15% (light):  #7169A4
        //Vallara BRIGHT BLUE + 25% (darker): #241B5D
        //Vallara BRIGHT BLUE + 50% (darkest): #0D0636

        //JOBS ANDROID VERT
        //#014225 == RGB(1,66,37)

        //ORANGE
        //#CD5C32 RGB(205,92,50)
        //Vallara ORANGE – 33%: #FFAA8B
        //Vallara ORANGE - 15% : #E57E58
        //Vallara ORANGE + 25% : #A83F18
        //Vallara ORANGE + 50% : #812401


        //GRIS
        //#545550 == RGB(84,85,80)
        //Vallara GRIS - 33%: #B1B3AA
        //Vallara GRIS - 15% : #82847D

        public static Color VallaraBlue = Color.FromHex("2E2B40");  //rgb(46,43,64)	
        public static Color VallaraBlueLighter = Color.FromHex("686482");  //rgb(104,100,130)
        public static Color VallaraBlueLight = Color.FromHex("4C4765");    //rgb(76,71,101)
        public static Color VallaraBlueDark = Color.FromHex("211D3B");    //rgb(33,29,59)
        public static Color VallaraBlueDarker = Color.FromHex("14102D");    //rgb(20,16,45)

        public static Color VallaraBrightBlue = Color.FromHex("453B80");            //rgb(69,59,128)
        public static Color VallaraBrightBlueLighter = Color.FromHex("AEA8CF");    //rgb(174,168,207)
        public static Color VallaraBrightBlueLight = Color.FromHex("7169A4");    //rgb(113,105,164)
        public static Color VallaraBrightBlueDark = Color.FromHex("241B5D");    //rgb(36,27,93)
        public static Color VallaraBrightBlueDarker = Color.FromHex("0D0636");    //rgb(13,6,54)

        public static Color VallaraJobsGreen = Color.FromHex("014225"); // JOBS Vert ANDROID

        public static Color VallaraOrange = Color.FromHex("CD5C32");
        public static Color VallaraOrangeLighter = Color.FromHex("FFAA8B");
        public static Color VallaraOrangeLight = Color.FromHex("E57E58");
        public static Color VallaraOrangeDark = Color.FromHex("A83F18");
        public static Color VallaraOrangeDarker = Color.FromHex("812401");


        public static Color VallaraGrey = Color.FromHex("545550");
        public static Color VallaraGreyLighter = Color.FromHex("B1B3AA");
        public static Color VallaraGreyLight = Color.FromHex("82847D");
        public static Color VallaraGreyDark = Color.FromHex("191917");

        // ADVISE - Keep the names the same but change the definitions. Easier than having to try to remember to change all usages of each to a different variable name!
        public static Color MenuBackground = VallaraGrey;
        public static Color MenuSeperatorLine = VallaraOrange;
        public static Color MenuItemText = Color.White;
        public static Color MenuBottomText = VallaraGreyLighter;
        public static Color ToolbarRedIcon = Color.Red;
        public static Color ToolbarGreenIcon = Color.Green;
        public static Color ToolbarGreyIcon = VallaraGrey;
        public static Color ToolbarHelperText = VallaraGreyLighter;
        public static Color ToolbarHelperRow = VallaraBlueDark;
        public static Color ToolbarIconRow = Color.Black;
        public static Color DataTitle = VallaraBlueLighter;
        public static Color DataDetails = VallaraBlueLight;
        public static Color DataTitleText = Color.White;
        public static Color InputPanelBackground = Color.Black;
        public static Color SignaturePanelBackground = Color.Black;
        public static Color DialogPanelBackground = VallaraOrange;
        public static Color DialogPanelBox = VallaraOrangeDark;
        public static Color DialogPanelText = Color.White;
        public static Color ListBoxBackground = VallaraBlueLight;
        public static Color ListBoxSelected = VallaraBlue;
        public static Color ListBoxUnselected = VallaraBlueLighter;
        public static Color ListBoxItemText = Color.White;
        public static Color FromDispatcherTitle = VallaraBlueLight;
        public static Color FromDispatcher = VallaraBlueLighter;
        public static Color FromDeviceTitleRead = VallaraGrey;
        public static Color FromDeviceRead = VallaraGreyLight;
        public static Color FromDeviceTitleUnread = VallaraOrangeDark;
        public static Color FromDeviceUnread = VallaraOrange;
        public static Color DateMsg = VallaraBlueDarker;
        public static Color DefaultBackground = VallaraBlue;

        // This prints out the color definitions to enter in the colors file in the app
        public static string ToCSS()
        {
            StringBuilder sb = new StringBuilder();
            foreach (FieldInfo fi in typeof(Colors).GetFields())
            {
                object co = fi.GetValue(null);
                Color c = (Color)co;

                sb.Append(string.Format(".bg-{0} {{ background-color:{1}; }} .{0} {{ color: {1} }} .border-{0} {{ border-color:{1}; }} ", fi.Name, Utility.ColorToHexConverter(c)));
            }
            return sb.ToString();
        }
	}

    public class Styles
    {
        public static string GetStyles()
        {
            // Colours are read from Colors when this is called, so reassigning the static fields
            // changes the output.
            return "<style>\r\n" +
            "\t\t\t\t.styles_maindiv\r\n" +
            "\t\t\t\t{\r\n" +
            "\t\t\t\t width: 100%;\r\n" +
            "\t\t\t\t} \r\n" +
            "\t\t\t\t.styles_data_panel\r\n" +
            "\t\t\t\t{\r\n" +
            "\t\t\t\t width: 100%;\r\n" +
            "\t\t\t\t background-color: " + Utility.ColorToHexConverter(CompactStyles.Colors.DataDetails) +
            "; padding: 5;\r\n" +
            "\t\t\t\t} \r\n" +
            "\t\t\t\t.styles_data_title\r\n" +
            "\t\t\t\t{\r\n" +
            "\t\t\t\t color: " + Utility.ColorToHexConverter(CompactStyles.Colors.DataTitleText) + "; background-color: " + Utility.ColorToHexConverter(CompactStyles.Colors.DataTitle) +
            "; padding: 3;\r\n" +
            "\t\t\t\t} \r\n" +
            "\t\t\t\t.styles_data_details\r\n" +
            "\t\t\t\t{\r\n" +
            "\t\t\t\t padding: 3;\r\n" +
            "\t\t\t\t} \r\n" +
            "                .phone_link\r\n" +
            "                {\r\n" +
            "                 color: lightblue;\r\n" +
            "                } \r\n" +
            "                .url_link\r\n" +
            "                {\r\n" +
            "                 color: lightblue;\r\n" +
            "                 word-break: break-word;\r\n" +
            "                }\r\n" +
            "                </style>\r\n" +
            "                ";
        }
    }
}
