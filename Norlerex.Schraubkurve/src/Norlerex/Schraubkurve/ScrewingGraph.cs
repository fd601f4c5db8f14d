using System.Security.Permissions;
using System.Windows.Forms;
using Norlerex.Common;
using Norlerex.Schraubkurve.Interface;
using ZedGraph;

/// <summary>
/// Namespace for the Screwing Graph.
/// </summary>
namespace Norlerex.Schraubkurve
{
	/// <summary>
	/// Holds the settings for the view of screwing curve data files.
	/// </summary>
	public class ScrewingGraph
    {
        /// <summary>
        /// class parameters of ScrewingGraph
        /// </summary>
        public class Params
        {
            /// <summary>
            /// Option to set the visualization language.
            /// </summary>
            public static string language = "english";

            /// <summary>
            /// Set the folder path of the screwing curves.
            /// </summary>
            public static string path;

            /// <summary>
            /// Option to make the load curve button visible.
            /// </summary>
            public static bool ShowFileLoadBtn = false;

            /// <summary>
            /// Option to set the default path for the browse folder dialog.
            /// </summary>
            public static string DefaultPath;

            /// <summary>
            /// Option to set the x-parameter of the dialog location. 
            /// </summary>
            public static short X = 0;

            /// <summary>
            /// Option to set the y-parameter of the dialog location.
            /// </summary>
            public static short Y = 0;

            /// <summary>
            /// Option to set the width parameter of the dialog.
            /// </summary>
            public static short Width = 800;

            /// <summary>
            /// Option to set the height parameter of the dialog.
            /// </summary>
            public static short Height = 600;

		}
        
        //Der Konstruktor
        /// <summary>
        /// Instantiate a new instance of ScrewingGraph. 
        /// </summary>
        public ScrewingGraph()
        {
            
        }
	}
}
