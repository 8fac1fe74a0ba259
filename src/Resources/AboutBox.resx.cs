using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;
namespace App.Resources
{
	[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
	[DebuggerNonUserCode]
	internal class ResourceStrings
	{
		private static System.Resources.ResourceManager resourceManager;
		private static CultureInfo resourceCulture;
		internal ResourceStrings()
		{}
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if (resourceManager == null)
				{
					resourceManager = new System.Resources.ResourceManager(StringDecoder.Decode("GalrenorExplorer2.Browse.AboutBox"), typeof(ResourceStrings).Assembly);
				}
				return resourceManager;
			}
		}
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static CultureInfo Culture
		{
			get
			{
				return resourceCulture;
			}
			set
			{
				resourceCulture = value;
			}
		}
	}
}
