namespace TurnkeyLocalModel
{
    using Eco.ObjectRepresentation;
#pragma warning disable 1591, 612, 618
    
    
    /// <summary>
    /// The one object of the local store (Eco.IsSingleton): what the client keeps between runs.
    /// </summary>
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="4378d05a-022a-418c-a778-6e576729826f")]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.IsSingleton", "True")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.0.0.0")]
    public class TurnkeyLocalSingleton : Eco.ObjectImplementation.ILoopBack3, Eco.ObjectImplementation.ILoopBack2, Eco.ObjectImplementation.ILoopBack, Eco.ObjectRepresentation.IObjectProvider, Eco.ObjectRepresentation.IEcoObject, System.ComponentModel.INotifyPropertyChanged
    {
        
        protected Eco.ObjectImplementation.IContent eco_Content;
        
        public struct Eco_LoopbackIndices
        {
            public const int Eco_FirstMember = 0;
            public const int SavedCookie = 0;
            public const int Eco_MemberCount = 1;
        }
        
        [System.CodeDom.Compiler.GeneratedCode("ECO", "7.0.0.0")]
        public TurnkeyLocalSingleton(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider)
        {
            this.Initialize(serviceProvider);
        }
        
        [System.CodeDom.Compiler.GeneratedCode("ECO", "7.0.0.0")]
        public TurnkeyLocalSingleton(Eco.ObjectImplementation.IContent content)
        {
            this.eco_Content = content;
            content.AssertLoopbackUnassigned();
        }
        
        [System.CodeDom.Compiler.GeneratedCode("ECO", "7.0.0.0")]
        public virtual void set_MemberByIndex(int index, object value)
        {
            throw new System.IndexOutOfRangeException();
        }
        
        [System.CodeDom.Compiler.GeneratedCode("ECO", "7.0.0.0")]
        public virtual object get_MemberByIndex(int index)
        {
            throw new System.IndexOutOfRangeException();
        }
        
        [System.CodeDom.Compiler.GeneratedCode("ECO", "7.0.0.0")]
        Eco.ObjectRepresentation.IObject Eco.ObjectRepresentation.IObjectProvider.AsIObject()
        {
            return this.eco_Content.AsIObject();
        }
        
        [System.CodeDom.Compiler.GeneratedCode("ECO", "7.0.0.0")]
        void Eco.ObjectImplementation.ILoopBack2.SetContent(Eco.ObjectImplementation.IContent content)
        {
            if (this.eco_Content != null)
            {
                throw new System.InvalidOperationException();
            }
            this.eco_Content = content;
        }
        
        [System.CodeDom.Compiler.GeneratedCode("ECO", "7.0.0.0")]
        Eco.ObjectImplementation.IContent Eco.ObjectImplementation.ILoopBack3.GetContent()
        {
            return this.eco_Content;
        }
        
        [System.CodeDom.Compiler.GeneratedCode("ECO", "7.0.0.0")]
        public virtual Eco.ObjectRepresentation.IObjectInstance AsIObject()
        {
            return this.eco_Content.AsIObject();
        }
        
        event System.ComponentModel.PropertyChangedEventHandler System.ComponentModel.INotifyPropertyChanged.PropertyChanged
        {
            add
            {
                ((System.ComponentModel.INotifyPropertyChanged)(this.eco_Content)).PropertyChanged += value;
            }
            remove
            {
                ((System.ComponentModel.INotifyPropertyChanged)(this.eco_Content)).PropertyChanged -= value;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("ECO", "7.0.0.0")]
        protected virtual void Initialize(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider)
        {
            if (this.eco_Content == null)
            {
                Eco.ObjectImplementation.IInternalObjectContentFactory objectContentFactory = serviceProvider.GetEcoService<Eco.ObjectImplementation.IInternalObjectContentFactory>();
                objectContentFactory.CreateContent(this);
                this.eco_Content.LoopbackValid();
            }
        }
        
        /// <summary>
        /// The portal cookie jar, serialized and kept as Base64 text.
        /// </summary>
        [Eco.UmlCodeAttributes.UmlElementAttribute(Id="5054d029-bacc-4d7c-bf42-a0e324d4d4dc", Index=0)]
        [System.CodeDom.Compiler.GeneratedCode("ECO", "7.0.0.0")]
        public string SavedCookie
        {
            get
            {
                return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(0, typeof(string))));
            }
            set
            {
                this.eco_Content.set_MemberByIndex_OfflineAware(0, value, "SavedCookie");
            }
        }
    }
}
