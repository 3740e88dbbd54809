namespace Eco.Modlr.ModelEditor.Properties {
    /// <summary>
    ///   En sterkt typad resursklass för att söka efter lokaliserade strängar osv.
    /// </summary>
    // Den här klassen har genererats automatiskt av StronglyTypedResourceBuilder
    // -klass via ett verktyg som Strongly Typed Resource Builder, StronglyTypedResourceBuilder.
    // För att lägga till eller ta bort en medlem, redigera .ResX-filen och kör sedan verktygen
    // ResGen om eller skapa igen VS-projektet.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Returnerar den cachade ResourceManager-instans som används av den här klassen.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Eco.Modlr.ModelEditor.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Åsidosätter den aktuella trådens CurrentUICulture-egenskap för alla
        ///   resursuppslagningar med hjälp av den här sterkt typade resursklassen.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad resurs av typen System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap ajax_loader2 {
            get {
                object obj = ResourceManager.GetObject("ajax-loader2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad resurs av typen System.Drawing.Icon som liknar (Icon).
        /// </summary>
        internal static System.Drawing.Icon Applications {
            get {
                object obj = ResourceManager.GetObject("Applications", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad resurs av typen System.Drawing.Icon som liknar (Ikon).
        /// </summary>
        internal static System.Drawing.Icon Hard_disk {
            get {
                object obj = ResourceManager.GetObject("Hard_disk", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad resurs av typen System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap ico_attrib {
            get {
                object obj = ResourceManager.GetObject("ico_attrib", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad resurs av typen System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap ico_class {
            get {
                object obj = ResourceManager.GetObject("ico_class", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad resurs av typen System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap ico_diagram {
            get {
                object obj = ResourceManager.GetObject("ico_diagram", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad resurs av typen System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap ico_gen {
            get {
                object obj = ResourceManager.GetObject("ico_gen", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad resurs av typen System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap ico_link {
            get {
                object obj = ResourceManager.GetObject("ico_link", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad resurs av typen System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap ico_linkassoc {
            get {
                object obj = ResourceManager.GetObject("ico_linkassoc", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad resurs av typen System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap ico_meth {
            get {
                object obj = ResourceManager.GetObject("ico_meth", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad resurs av typen System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap ico_package {
            get {
                object obj = ResourceManager.GetObject("ico_package", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad resurs av typen System.Drawing.Icon som liknar (Ikon).
        /// </summary>
        internal static System.Drawing.Icon StateMachine {
            get {
                object obj = ResourceManager.GetObject("StateMachine", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad resurs av typen System.Drawing.Icon som liknar (Icon).
        /// </summary>
        internal static System.Drawing.Icon user {
            get {
                object obj = ResourceManager.GetObject("user", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad resurs av typen System.Drawing.Icon som liknar (Ikon).
        /// </summary>
        internal static System.Drawing.Icon VACDef {
            get {
                object obj = ResourceManager.GetObject("VACDef", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad resurs av typen System.Drawing.Icon som liknar (Ikon).
        /// </summary>
        internal static System.Drawing.Icon VACDiag {
            get {
                object obj = ResourceManager.GetObject("VACDiag", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad resurs av typen System.Drawing.Icon som liknar (Ikon).
        /// </summary>
        internal static System.Drawing.Icon VACStep {
            get {
                object obj = ResourceManager.GetObject("VACStep", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad resurs av typen System.Drawing.Icon som liknar (Ikon).
        /// </summary>
        internal static System.Drawing.Icon VACStepInput {
            get {
                object obj = ResourceManager.GetObject("VACStepInput", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad resurs av typen System.Drawing.Icon som liknar (Ikon).
        /// </summary>
        internal static System.Drawing.Icon VACStepOutput {
            get {
                object obj = ResourceManager.GetObject("VACStepOutput", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad resurs av typen System.Drawing.Icon som liknar (Ikon).
        /// </summary>
        internal static System.Drawing.Icon VACStepResource {
            get {
                object obj = ResourceManager.GetObject("VACStepResource", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad resurs av typen System.Drawing.Icon som liknar (Ikon).
        /// </summary>
        internal static System.Drawing.Icon ViewModel {
            get {
                object obj = ResourceManager.GetObject("ViewModel", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad resurs av typen System.Drawing.Icon som liknar (Ikon).
        /// </summary>
        internal static System.Drawing.Icon ViewModelCrossed {
            get {
                object obj = ResourceManager.GetObject("ViewModelCrossed", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad resurs av typen System.Drawing.Icon som liknar (Ikon).
        /// </summary>
        internal static System.Drawing.Icon zoom_in {
            get {
                object obj = ResourceManager.GetObject("zoom_in", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad resurs av typen System.Drawing.Icon som liknar (Ikon).
        /// </summary>
        internal static System.Drawing.Icon zoom_out {
            get {
                object obj = ResourceManager.GetObject("zoom_out", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
    }
}
