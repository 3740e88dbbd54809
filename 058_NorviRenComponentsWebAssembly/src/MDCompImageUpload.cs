/*
 * Renders an image field that can be replaced by upload. The current picture comes from
 * ValueAsExpectedImageUrl, with a browser-side fallback to a server SVG. When Enabled, an
 * InputFile and an overlay label are placed in the same clickable box. Choosing a file streams it
 * to ViewClient.UploadFile for the bound column and owning object, then re-renders through
 * Invalidate so the image URL is read again. Label, helper and error helpers come from MDCompBase,
 * and inside grid cells the image height is capped at 30 pixels.
 */
using NorviRen.SharedInterfaces.WebAssembly;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace NorviRen.Components.WebAssembly;

public class MDCompImageUpload : MDCompBase
{
    [Inject]
    private INorviRenBlazorApp NorviRenBlazorApp { get; set; } = null;
    bool isUploading { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // No markup is produced while the holder is hidden.
        if (!DataHolder.Visibility)
            return;

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", AppendOuterCSSGridClass(GetStyleAndThis("tk-component tk-image-upload ctImageUpload")));
        builder.AddAttribute(2, "aria-hidden", "false");
        builder.AddAttribute(3, "style", GetFlexStylingAndThis(""));

        builder.OpenComponent<LabelHelper>(4);
        builder.AddComponentParameter(5, "MDCompBase", this);
        builder.AddComponentParameter(6, "The__LabelClass", "tk-image-upload__label");
        builder.CloseComponent();

        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "tk-image-upload__inner");
        // The whole inner box, picker and image included, runs ExecuteTheActionWeRender on click.
        builder.AddAttribute(9, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ExecuteTheActionWeRender));

        // When not Enabled only the image is shown, with no picker and no overlay.
        if (Enabled)
        {
            builder.OpenComponent<InputFile>(10);
            builder.AddComponentParameter(11, "id", IdForNativeControl);
            builder.AddComponentParameter(12, "OnChange", EventCallback.Factory.Create<InputFileChangeEventArgs>(this, AddFile));
            // Enabled is always true inside this branch, so the input is disabled only while an
            // upload is in progress.
            builder.AddComponentParameter(13, "disabled", isUploading || !Enabled);
            builder.AddComponentParameter(14, "class", "tk-image-upload__native");
            builder.CloseComponent();

            builder.OpenElement(15, "label");
            // The label targets the input's id, so clicking the overlay opens the file picker.
            builder.AddAttribute(16, "for", IdForNativeControl);
            builder.AddAttribute(17, "class", "tk-image-upload__interactive uploaded");
            builder.AddMarkupContent(18, "<div style=\"width:100%;\" class=\"tk-image-upload__progress\"></div>");
            builder.CloseElement();
        }

        builder.OpenElement(19, "img");
        builder.AddAttribute(20, "src", DataHolder.ValueAsExpectedImageUrl);
        // The onerror string runs in the browser and swaps src to the fallback URL when the image
        // fails to load.
        builder.AddAttribute(21, "onerror", "this.src='" + GetFallbackImage() + "'");
        builder.AddAttribute(22, "class", GetStyleAndThis("tk-image-upload__content"));
        builder.AddAttribute(23, "style", GetSizeLimitWhenInGrid());
        builder.CloseElement();

        builder.OpenComponent<HelperTextHelper>(24);
        builder.AddComponentParameter(25, "MDCompBase", this);
        builder.CloseComponent();

        builder.OpenComponent<ErrorHelper>(26);
        builder.AddComponentParameter(27, "MDCompBase", this);
        builder.CloseComponent();

        builder.CloseElement();
        builder.CloseElement();
    }

    string GetSizeLimitWhenInGrid()
    {
        if (IsGridCell)
            return "max-height:30px;";  // some fallback for grid rows that uses non fixed height
        else
            return "";
    }

    private string GetFallbackImage() => NorviRenBlazorApp.GetServerUrl() + "/Content/icons/fallback-image.svg";

    /// <summary>
    /// async void as an event handler; a failed upload is written to the console instead of escaping
    /// the handler, and the finally clears the uploading flag and re-renders even on failure.
    /// </summary>
    async void AddFile(InputFileChangeEventArgs e)
    {
        // A change without a file is ignored and the flag stays as it was.
        if (e.File != null)
        {
            isUploading = true;

            try
            {
                // OpenReadStream(long.MaxValue) removes the stream's default size cap, so the
                // whole file is read regardless of size.
                await ViewClient.UploadFile(BindInfoColumn, DataHolder.Owner.IdForVMClassObject, e.File.OpenReadStream(long.MaxValue), e.File.Size, e.File.Name);
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine(ex);
            }
            finally
            {
                isUploading = false;
                Invalidate();
            }
        }
    }

    void Click(MouseEventArgs e)
    {
        // Unlike MDCompImage, this sends default for the Ctrl flag, so a Ctrl-click is handled
        // like a plain click.
        if (DataHolder != null)
            NorviRenBlazorApp.ExecuteButtonClick(DataHolder.Owner, BindInfoColumn, e.PageX, e.PageY, default);
    }
}
