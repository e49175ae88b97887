/*
 * Builds the design-table folder paths under FilePath.DesignPath: the XML output folder ends with
 * a slash and the pack folder does not. Both are recomputed on each read.
 */
using Game.Core.Common;
using UnityEngine;

namespace Game.Core.Design
{
	public class DesignPathDefine{
		public DesignPathDefine (){
		}
		public static string XMLROOT
		{
			get{
				return string.Format("{0}/xml_output/", FilePath.DesignPath);
			}
		}
		public static string XMLPACKROOT
		{
			get{
				return string.Format("{0}/xml_pack", FilePath.DesignPath);
			}
		}
	}
}
