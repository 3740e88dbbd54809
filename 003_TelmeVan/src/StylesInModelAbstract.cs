using System;
using System.CodeDom.Compiler;
using Eco.ModelLayer;
using Eco.UmlCodeAttributes;

namespace TelmeVan
{
    [UmlElement(Id = "e6c39a98-4bc8-49c1-be8f-33d3cc9e65bd")]
    [Preserve]
    [Checksum(1328906160)]
    public class StylesInModelAbstract : MdrSuper
    {
        #region Copypaste
        #region Copy
        [UmlElement(Id = "f2d15be8-564f-42bb-8d85-a0db1b6f02ab")]
        public void Copy()
        {
            if (AbstractAction.OnCopy!=null)
                AbstractAction.OnCopy(this, EventArgs.Empty);
        }

        #endregion

        #region Paste
        [UmlElement(Id = "a6293cc9-5128-4f23-a755-fcb2c13d330f")]
        public void Paste()
        {
            if (AbstractAction.OnPaste != null)
                AbstractAction.OnPaste(this, EventArgs.Empty);
        }

        #endregion

        #endregion Copypaste

        [GeneratedCode("ECO", "7.2.0.0")]
        public StylesInModelAbstract(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) : base(serviceProvider)
        {
        }

        [GeneratedCode("ECO", "7.2.0.0")]
        public StylesInModelAbstract(Eco.ObjectImplementation.IContent content) : base(content)
        {
        }

        [GeneratedCode("ECO", "7.2.0.0")]
        public StylesInModelAbstract()
        {
            eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
        }

        [GeneratedCode("ECO", "7.2.0.0")]
        public override void set_MemberByIndex(int index, object value)
        {
            base.set_MemberByIndex(index, value);
        }

        [GeneratedCode("ECO", "7.2.0.0")]
        public override object get_MemberByIndex(int index)
        {
            return base.get_MemberByIndex(index);
        }

        [UmlTaggedValue("Eco.AllowNULL", "True")]
        [UmlElement(Id = "e603bed6-2b23-4bcc-a84b-a6c096b07c2f", Index = 2)]
        [GeneratedCode("ECO", "7.2.0.0")]
        public string id
        {
            get { return (string)eco_Content.get_MemberByIndex_OfflineAware(2, typeof(string)); }
            set { eco_Content.set_MemberByIndex_OfflineAware(2, value, "id"); }
        }

        [UmlElement(Id = "e7c2e881-02df-4ad2-adf4-0e49672d4330")]
        [UmlTaggedValue("Eco.Body", "self.id:=Guid.NewGuid.asstring")]
        [GeneratedCode("ECO", "7.2.0.0")]
        public virtual void OnCreate()
        {
            AsIObject().Invoke("OnCreate", new object[0]);
        }

        public struct Eco_LoopbackIndices
        {
            public const int Eco_FirstMember = 2;
            public const int id = 2;
            public const int Eco_MemberCount = 3;
        }

    }
}
