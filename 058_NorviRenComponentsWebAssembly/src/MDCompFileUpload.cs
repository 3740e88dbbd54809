/*
 * Renders a file field. When Enabled, a label wraps an InputFile whose change event streams the
 * chosen file to ViewClient.UploadFile for the bound column and the owning view-model object. When
 * not Enabled, it shows a link to the value's download address that carries the label. The
 * isUploading flag disables the picker while a transfer runs, and helper and error text follow in
 * both cases.
 */
using NorviRen.SharedInterfaces.WebAssembly;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;

namespace NorviRen.Components.WebAssembly;

public class MDCompFileUpload : MDCompBase
{
    [Inject]
    private INorviRenBlazorApp NorviRenBlazorApp { get; set; } = null;

    bool isUploading { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (!DataHolder.Visibility)
            return;

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", AppendOuterCSSGridClass(GetStyleAndThisPlusMaybeInGrid("tk-file-upload") + " tk-component tk-file-upload--no-label ctFile"));
        builder.AddAttribute(2, "style", GetFlexStylingAndThis(""));

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "tk-file-upload__inner");

        // Editable and non-editable states render different elements: a picker or a download link.
        if (Enabled)
        {
            builder.OpenElement(5, "label");
            builder.AddAttribute(6, "for", IdForNativeControl);
            builder.AddAttribute(7, "class", "tk-file-upload__interactive ripple-effect");
            // The label's disabled follows DataHolder.ReadOnly. The input's disabled follows
            // isUploading, because Enabled is always true inside this branch.
            builder.AddAttribute(8, "disabled", DataHolder.ReadOnly);
            builder.AddContent(9, Label);

            builder.OpenComponent<InputFile>(10);
            builder.AddComponentParameter(11, "id", IdForNativeControl);
            builder.AddComponentParameter(12, "OnChange", EventCallback.Factory.Create<InputFileChangeEventArgs>(this, AddFile));
            builder.AddComponentParameter(13, "disabled", isUploading || !Enabled);
            builder.AddComponentParameter(14, "class", "tk-file-upload__native");
            builder.CloseComponent();

            builder.CloseElement();
        }
        else
        {
            builder.OpenElement(15, "a");
            builder.AddAttribute(16, "href", DataHolder.ValueAsBlobDownloadLink);
            builder.AddAttribute(17, "class", GetStyleAndThis("tk-static-text"));

            builder.OpenComponent<LabelHelper>(18);
            builder.AddComponentParameter(19, "The__LabelClass", "tk-static-text__label");
            builder.AddComponentParameter(20, "MDCompBase", this);
            builder.AddComponentParameter(21, "ShowLabelInGridCell", true);
            builder.CloseComponent();

            builder.CloseElement();
        }

        builder.OpenComponent<HelperTextHelper>(22);
        builder.AddComponentParameter(23, "MDCompBase", this);
        builder.CloseComponent();

        builder.OpenComponent<ErrorHelper>(24);
        builder.AddComponentParameter(25, "MDCompBase", this);
        builder.CloseComponent();

        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// async void because it is the picker's change handler; a failed upload is written to the
    /// console instead of escaping the handler, and the finally resets the flag and re-renders.
    /// </summary>
    async void AddFile(InputFileChangeEventArgs e)
    {
        // A change event with no file does nothing and leaves the flag untouched.
        if (e.File != null)
        {
            // The flag is set before the first await. The render after the handler yields
            // therefore disables the picker during the transfer.
            isUploading = true;

            try
            {
                // Passing long.MaxValue lifts the default maximum read size of OpenReadStream, so
                // large files are not rejected here.
                await ViewClient.UploadFile(BindInfoColumn, DataHolder.Owner.IdForVMClassObject, e.File.OpenReadStream(long.MaxValue), e.File.Size, e.File.Name);
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine(ex);
            }
            finally
            {
                isUploading = false;
                StateHasChanged();
            }
        }
    }
}
