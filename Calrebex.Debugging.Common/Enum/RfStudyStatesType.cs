/*
 * The explicit values make StudySucess 0 and StudyFail 1.
 */
namespace Calrebex.Debugging.Common.Enum
{
    public enum RfStudyStatesType
    {
        StudySucess=0,
        StudyFail=1
    }
}
