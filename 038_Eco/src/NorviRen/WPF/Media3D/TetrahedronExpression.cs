/*
 * Holds string expressions for a list, a color and the X, Y and Z coordinates, plus an Active flag
 * and a widget list, for binding in WPF. Each of the expressions for X, Y and Z starts as
 * "Integer.Random(10)". Every property setter raises PropertyChanged with the property's name,
 * even when the new value equals the old one.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.ComponentModel;

namespace NorviRen.WPF.Media3D
{
    public class TetrahedronExpression  : INotifyPropertyChanged
    {
        string _ListExpression;
        public string ListExpression { get { return _ListExpression; } set { _ListExpression = value; Prop("ListExpression"); } }

        string _ColorExpression;
        public string ColorExpression { get { return _ColorExpression; } set { _ColorExpression = value; Prop("ColorExpression"); } }

        string _x = "Integer.Random(10)";
        public string X { get { return _x; } set { _x = value; Prop("X"); } }

        string _y = "Integer.Random(10)";
        public string Y { get { return _y; } set { _y = value; Prop("Y"); } }

        string _z = "Integer.Random(10)";
        public string Z { get { return _z; } set { _z = value; Prop("Z"); } }

        bool _Active;
        public bool Active { get { return _Active; } set { _Active = value; Prop("Active"); } }

        /// <summary>
        /// Only the setter is internal, so code outside the assembly can read the list but not
        /// replace it.
        /// </summary>
        public List<TetrahedronWidget> Widgetlist { get; internal set; }

        void Prop(string v)
        {
            // The null check skips raising the event when no handler is attached.
            if (PropertyChanged != null)
                PropertyChanged(this,new PropertyChangedEventArgs(v));
        }
        public event PropertyChangedEventHandler PropertyChanged;
      
    }
}
