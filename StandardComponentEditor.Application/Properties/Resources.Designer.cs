namespace StandardComponentEditor.Application.Properties
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("StandardComponentEditor.Application.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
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

        internal static string GoingBeyondRangeOfAcceptableValues
        {
            get
            {
                return ResourceManager.GetString("GoingBeyondRangeOfAcceptableValues", resourceCulture);
            }
        }

        internal static string IncongruityOfValueAndParameterTypes
        {
            get
            {
                return ResourceManager.GetString("IncongruityOfValueAndParameterTypes", resourceCulture);
            }
        }

        internal static string IncongruityOfVariableAndParameterTypes
        {
            get
            {
                return ResourceManager.GetString("IncongruityOfVariableAndParameterTypes", resourceCulture);
            }
        }

        internal static string InvalidBitmaskChannelNames
        {
            get
            {
                return ResourceManager.GetString("InvalidBitmaskChannelNames", resourceCulture);
            }
        }

        internal static string InvalidParameterChannel
        {
            get
            {
                return ResourceManager.GetString("InvalidParameterChannel", resourceCulture);
            }
        }

        internal static string InvalidParameterEditability
        {
            get
            {
                return ResourceManager.GetString("InvalidParameterEditability", resourceCulture);
            }
        }

        internal static string InvalidParameterType
        {
            get
            {
                return ResourceManager.GetString("InvalidParameterType", resourceCulture);
            }
        }

        internal static string InvalidParameterVisibility
        {
            get
            {
                return ResourceManager.GetString("InvalidParameterVisibility", resourceCulture);
            }
        }

        internal static string MismatchOfTypeAndBitmask
        {
            get
            {
                return ResourceManager.GetString("MismatchOfTypeAndBitmask", resourceCulture);
            }
        }

        internal static string VariableNotFound
        {
            get
            {
                return ResourceManager.GetString("VariableNotFound", resourceCulture);
            }
        }
    }
}
