/*
 * Renders a drop-down select whose options come from a picklist of IVMClassObject items and whose
 * selection is bound to DataHolder.AsIdWhenCombo as an id string. Each option uses the item's
 * IdForObject as its value and the string in its BindInfoPicklistItemPres column as its text. The
 * Items getter rebuilds the list on every read through EnsureItemList, taking it either from the
 * row object in ContextIVMClassObject or from ViewClient, and subscribes to those sources so that
 * changes call Invalidate. Label, helper text and error output come from the shared helper
 * components.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using NorviRen.SharedInterfaces.WebAssembly;

namespace NorviRen.Components.WebAssembly
{
    public class MDCompComboField : MDCompBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (!DataHolder.Visibility)
                return;

            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", AppendOuterCSSGridClass(GetStyleAndThisPlusMaybeNoLabel(" tk-component ctCombobox tk-select")));
            builder.AddAttribute(2, "aria-hidden", "false");
            builder.AddAttribute(3, "style", GetFlexStylingAndThis(""));

            builder.OpenComponent<LabelHelper>(4);
            builder.AddComponentParameter(5, "MDCompBase", this);
            builder.CloseComponent();
            builder.AddMarkupContent(6, "\r\n    ");

            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "tk-select__inner " + GetStyleAndThisPlusMaybeInGrid("tk-input-field__container"));

            // With InputSelect<string>, the chosen option's value string is written back as is, so
            // DataHolder.AsIdWhenCombo receives an item's IdForObject.
            builder.OpenComponent<InputSelect<string>>(9);
            builder.AddComponentParameter(10, "id", IdForNativeControl);
            builder.AddComponentParameter(11, "class", GetStyleAndThis("tk-select__native"));
            builder.AddComponentParameter(12, "disabled", !Enabled);
            builder.AddComponentParameter(13, "Value", DataHolder.AsIdWhenCombo);
            builder.AddComponentParameter(14, "ValueChanged", EventCallback.Factory.Create<string>(this, (string value) => DataHolder.AsIdWhenCombo = value));
            builder.AddComponentParameter(15, "ValueExpression", (Expression<Func<string>>)(() => DataHolder.AsIdWhenCombo));
            builder.AddComponentParameter(16, "ChildContent", (RenderFragment)(optionsBuilder =>
            {
                // Reading Items here runs EnsureItemList during rendering, so every render fetches
                // the list again.
                foreach (IVMClassObject item in Items)
                {
                    // Sequence numbers 17 to 19 repeat for every item, which Blazor accepts for
                    // content produced inside a loop.
                    optionsBuilder.OpenElement(17, "option");
                    optionsBuilder.AddAttribute(18, "value", item.IdForObject);
                    optionsBuilder.AddContent(19, GetPresentationOfOptionItem(item));
                    optionsBuilder.CloseElement();
                }
            }));
            builder.CloseComponent();

            builder.AddMarkupContent(20, "\r\n      <i class=\"tk-select__dropdown-icon\"></i>\r\n      ");

            builder.OpenComponent<HelperTextHelper>(21);
            builder.AddComponentParameter(22, "MDCompBase", this);
            builder.CloseComponent();
            builder.AddMarkupContent(23, "\r\n      ");

            builder.OpenComponent<ErrorHelper>(24);
            builder.AddComponentParameter(25, "MDCompBase", this);
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();
        }

        [Parameter]
        public string BindInfoPicklist { get; set; }

        [Parameter]
        public string BindInfoPicklistItemPres { get; set; }

        private ICollection<IVMClassObject> _items;
        public ICollection<IVMClassObject> Items
        {
            get
            {
                EnsureItemList();
                return _items;
            }
        }

        /// <summary>
        /// When ViewClient is null or the picklist column is not found, _items keeps its earlier
        /// value; only a null list is replaced with an empty one, so Items never returns null.
        /// </summary>
        private void EnsureItemList()
        {
            if (ViewClient != null)
            {
                if (this.ContextIVMClassObject != null)
                {
                    // In a row context the picklist is a column of that row, and its NestingList
                    // holds the choices.
                    var y = this.ContextIVMClassObject.Column(BindInfoPicklist);
                    if (y != null)
                    {
                        _items = y.NestingList;
                        y.SubscribeTo(() => Invalidate());
                    }
                }
                else
                {
                    // Without a row context, the list is looked up on ViewClient by nesting and
                    // picklist name, and the subscription goes on the cursored data holder.
                    var inf = ViewClient.GetComponentDataHolderCursored(this.BindInfoNesting, BindInfoPicklist);
                    _items = ViewClient.GetNestingList(this.BindInfoNesting, BindInfoPicklist);
                    if (inf != null)
                        inf.SubscribeTo(() => Invalidate());
                }
            }

            if (_items == null)
            {
                _items = new List<IVMClassObject>();
            }
        }

        private string GetPresentationOfOptionItem(IVMClassObject obj)
        {
            var col = obj.Column(this.BindInfoPicklistItemPres);
            // Subscribing to each option's presentation column makes a change to its text trigger
            // Invalidate, which refreshes the option list.
            col?.SubscribeTo(() =>
            {
                Invalidate();
            });
            // Only string values are shown; a missing column or a non-string value, such as a
            // number 5, produces empty option text.
            if (col != null && col.Value is string)
                return col.Value as string;
            return "";
        }
    }
}
