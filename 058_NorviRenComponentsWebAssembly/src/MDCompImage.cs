/*
 * Renders an image bound to DataHolder inside a clickable box that runs ExecuteTheActionWeRender,
 * with label, helper-text and error helpers around it. The picture comes from
 * ValueAsExpectedImageUrl, and a browser-side onerror swaps in a fallback SVG served from the
 * application's server URL. Inside a grid cell the image height is capped.
 */
using NorviRen.SharedInterfaces.WebAssembly;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System;

namespace NorviRen.Components.WebAssembly;

public class MDCompImage : MDCompBase
{
    [Inject]
    private INorviRenBlazorApp NorviRenBlazorApp { get; set; } = null;

    bool isUploading { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // A hidden image renders nothing, so there is no box to click.
        if (!DataHolder.Visibility)
            return;

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", AppendOuterCSSGridClass(GetStyleAndThis(" tk-component tk-image ctImage")));
        builder.AddAttribute(2, "aria-hidden", "false");
        builder.AddAttribute(3, "style", GetFlexStylingAndThis(""));

        builder.OpenComponent<LabelHelper>(4);
        builder.AddComponentParameter(5, "MDCompBase", this);
        builder.AddComponentParameter(6, "The__LabelClass", "tk-image__label");
        builder.CloseComponent();

        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "tk-image-upload__inner");
        builder.AddAttribute(9, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ExecuteTheActionWeRender));

        builder.OpenElement(10, "img");
        builder.AddAttribute(11, "src", DataHolder.ValueAsExpectedImageUrl);
        // The onerror value is a plain string, so it runs as inline browser script that replaces
        // the src once loading fails.
        builder.AddAttribute(12, "onerror", "this.src='" + GetFallbackImage() + "'");
        builder.AddAttribute(13, "class", GetStyleAndThis("tk-image__content img-responsive"));
        // Outside a grid this style is empty, and the image keeps its responsive class sizing.
        builder.AddAttribute(14, "style", GetSizeLimitWhenInGrid());
        builder.CloseElement();

        builder.OpenComponent<HelperTextHelper>(15);
        builder.AddComponentParameter(16, "MDCompBase", this);
        builder.CloseComponent();

        builder.OpenComponent<ErrorHelper>(17);
        builder.AddComponentParameter(18, "MDCompBase", this);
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

    /// <summary>
    /// The fallback is built from the server URL on each render.
    /// </summary>
    private string GetFallbackImage() => NorviRenBlazorApp.GetServerUrl() + "/Content/icons/fallback-image.svg";

    async void AddFile(InputFileChangeEventArgs e)
    {
        if (e.File != null)
        {
            // Blocks further picks until the finally clears the flag and re-renders through
            // Invalidate.
            isUploading = true;

            try
            {
                // long.MaxValue lifts the stream's default size limit, so the file's full length
                // is sent.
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
        // The click is forwarded with the pointer position and the Ctrl key state to the app's
        // button handling for this column.
        if (DataHolder != null)
            NorviRenBlazorApp.ExecuteButtonClick(DataHolder.Owner, BindInfoColumn, e.PageX, e.PageY, e.CtrlKey);
    }
}
