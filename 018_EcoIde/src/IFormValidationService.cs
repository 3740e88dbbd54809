/*
 * Declares validation of a whole IDE project or of one form file.
 */
namespace Eco.Ide
{
    public interface IFormValidationService
    {
        void ValidateProject(IIdeProject project);

        void ValidateForm(IIdeFile file);
    }
}
