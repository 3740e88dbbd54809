namespace Eco.ModelLayer
{
    using System;
    
    /// <summary>
    /// Struct Expression
    /// </summary>
    [Serializable()]
    public  struct Expression {
        
        private string body;
        
        private string lang;

        /// <summary>
        /// Property Body
        /// </summary>
        public string Body {
            get {
                return this.body;
            }
        }
        
        /// <summary>
        /// Property Lang
        /// </summary>
        public string Lang {
            get {
                return this.lang;
            }
        }
        
        /// <summary>
        /// Constructor for Expression with complete data specified.
        /// </summary>
        public Expression(string Body, string Lang) {
            this.body = Body;
            this.lang = Lang;
        }
        
        /// <summary>
        /// Constructor for Expression with only an OCL expression body.
        /// </summary>
        public Expression(string Body) {
            this.body = Body;
            // A default-constructed struct leaves lang null. Only these constructors set it.
            this.lang = "OCL";
        }
        
        /// <summary>
        /// For converting to string format.
        /// </summary>
        public override string ToString() {
            // The format "Lang: Body" is what Parse reads back. The space after the colon is
            // removed by Trim.
            return (this.Lang + (": " + this.Body));
        }
        
        /// <summary>
        /// For converting from string format.
        /// </summary>
        public static Expression Parse(string value) {
            // Splitting into at most 2 parts breaks only at the first colon, so a body keeps its
            // own colons: "OCL: a:b" gives Lang "OCL" and Body "a:b".
            string[] parts = value.Split(new char[] {
                        ':'}, 2);
            if ((parts.Length == 0)) {
                return new Expression("");
            }
            // With no colon, the whole trimmed text becomes the body and the language falls back
            // to OCL.
            if ((parts.Length == 1)) {
                return new Expression(parts[0].Trim());
            }
            return new Expression(parts[1].Trim(), parts[0].Trim());
        }
    }
}
