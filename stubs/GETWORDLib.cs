// Stand-in for the GETWORDLib interop assembly that is generated on Windows from the type
// library of the installed screen-word ActiveX control (CLSID b76310ca-8818-4f6b-ad39-46d16e02c2c6).
// It declares the control's two interfaces as src/axhost.cs calls them, and nothing else; the
// control itself is outside code and is not rebuilt. On Windows the real interop assembly
// replaces this one.
namespace GETWORDLib
{
    public interface _DGetWord
    {
        void SetLicenseID(string szLicenseID);

        void SetNofityWnd(int hWndNotify);

        void UnSetNofityWnd(int hWndNotify);

        void SetDelay(int uMilliSec);

        bool EnableCursorCapture(bool bEnable);

        bool EnableHotkeyCapture(bool bEnable, int fsModifiers, int vKey);

        bool GetString(int x, int y, ref string pstrOut, ref int pCursorPos);

        bool FreeString(ref string pstr);

        bool GetRectString(int hWnd, int left, int top, int right, int bottom, ref string pstrOut);

        int GetRectStringPairs(int hWnd, int left, int top, int right, int bottom, ref string pstrOut, ref string uRectList);

        bool FreePairs(ref string pstr, ref string pRectList);

        bool GetPairItem(int totalCount, ref string pstrOut, ref string uRectList, int index, ref string substr, ref int substrLen, ref int substrLeft, ref int substrTop, ref int substrRight, ref int substrBottom);

        bool GetHighlightText(int hWnd, ref string text);

        bool EnableHighlightCapture(bool bEnable);

        bool GetParagraph(int x, int y, ref string pstrOut, ref int pCursorPos, ref int pRectLeft, ref int pRectTop, ref int pRectRight, ref int pRectBottom);

        void AboutBox();
    }

    /// <summary>
    /// The control's event interface; AxGetWordEventMulticaster declares no events, so it has no
    /// members.
    /// </summary>
    public interface _DGetWordEvents
    {
    }
}
