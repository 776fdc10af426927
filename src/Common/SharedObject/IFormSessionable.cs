/*
 * Declares form session control: open and close, state checks, a stored parent request, and a step
 * reset that defaults to 0.
 */
namespace Common.SharedObject
{
    public interface IFormSessionable
    {
        void OpenSession();
        void CloseSession();
        bool ToOpenSession();
        bool IsInitializeSession();
        bool SessionIsOpen();
        bool ToCloseSession();
        bool HasParentRequest();
        void SetParentRequest(string parentRequest);
        string GetParentRequest();
        void ResetStepSession(int step = 0);
    }
}
