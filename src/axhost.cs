/*
 * Wraps a COM control, identified by its CLSID, in a Windows Forms AxHost so .NET code can host it
 * and call its methods. AxHost drives the lifecycle. AttachInterfaces casts the running control to
 * _DGetWord and stores it in ocx, CreateSink connects a sink object to the control's
 * _DGetWordEvents connection point, and DetachSink disconnects it. Each public method checks ocx,
 * throws InvalidActiveXStateException when it is null, and otherwise passes its arguments
 * unchanged to the control method of the same name and returns the result. Failures in the three
 * lifecycle overrides are swallowed, so a failed cast only shows up later as that exception.
 */
namespace AxGETWORDLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.ComponentModel;
    using System.Windows.Forms;

    /// <summary>
    /// This CLSID is the same as the string passed to the base constructor, and both name the same
    /// COM class.
    /// </summary>
    [ClsidAttribute("{b76310ca-8818-4f6b-ad39-46d16e02c2c6}")]
    [DesignTimeVisible(true)]
    public class AxGetWord : AxHost
    {
        /// <summary>
        /// Typed interface to the running control. It is null until AttachInterfaces succeeds, and
        /// every wrapper method tests it before use.
        /// </summary>
        private GETWORDLib._DGetWord ocx;
        /// <summary>
        /// Sink registered in CreateSink. It holds a reference back to this wrapper.
        /// </summary>
        private AxGetWordEventMulticaster eventMulticaster;
        /// <summary>
        /// Connection handle from CreateSink, which DetachSink uses to disconnect. It stays null if
        /// CreateSink failed.
        /// </summary>
        private AxHost.ConnectionPointCookie cookie;

        /// <summary>
        /// The base constructor receives the CLSID without braces, and AxHost uses it to create the
        /// control.
        /// </summary>
        public AxGetWord() : 
                base("b76310ca-8818-4f6b-ad39-46d16e02c2c6")
        {
            // Registers AboutBox with AxHost so the host's about-box request reaches the control.
            // If that happens before ocx is set, AboutBox throws InvalidActiveXStateException.
            SetAboutBoxDelegate(new AboutBoxDelegate(AboutBox));
        }

        public virtual void SetLicenseID(string szLicenseID)
        {
            // Every wrapper below uses this same guard, passing its own method name and
            // MethodInvoke as the kind to the exception.
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("SetLicenseID", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            ocx.SetLicenseID(szLicenseID);
        }

        public virtual void SetNofityWnd(int hWndNotify)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("SetNofityWnd", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            ocx.SetNofityWnd(hWndNotify);
        }

        public virtual void UnSetNofityWnd(int hWndNotify)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("UnSetNofityWnd", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            ocx.UnSetNofityWnd(hWndNotify);
        }

        public virtual void SetDelay(int uMilliSec)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("SetDelay", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            ocx.SetDelay(uMilliSec);
        }

        public virtual bool EnableCursorCapture(bool bEnable)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("EnableCursorCapture", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return ocx.EnableCursorCapture(bEnable);
        }

        public virtual bool EnableHotkeyCapture(bool bEnable, int fsModifiers, int vKey)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("EnableHotkeyCapture", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return ocx.EnableHotkeyCapture(bEnable, fsModifiers, vKey);
        }

        /// <summary>
        /// pstrOut and pCursorPos are passed by reference, so after the call they hold whatever the
        /// control wrote into them.
        /// </summary>
        public virtual bool GetString(int x, int y, ref string pstrOut, ref int pCursorPos)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("GetString", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return ocx.GetString(x, y, ref pstrOut, ref pCursorPos);
        }

        public virtual bool FreeString(ref string pstr)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("FreeString", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return ocx.FreeString(ref pstr);
        }

        public virtual bool GetRectString(int hWnd, int left, int top, int right, int bottom, ref string pstrOut)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("GetRectString", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return ocx.GetRectString(hWnd, left, top, right, bottom, ref pstrOut);
        }

        public virtual int GetRectStringPairs(int hWnd, int left, int top, int right, int bottom, ref string pstrOut, ref string uRectList)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("GetRectStringPairs", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return ocx.GetRectStringPairs(hWnd, left, top, right, bottom, ref pstrOut, ref uRectList);
        }

        public virtual bool FreePairs(ref string pstr, ref string pRectList)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("FreePairs", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return ocx.FreePairs(ref pstr, ref pRectList);
        }

        /// <summary>
        /// All ten arguments are passed through in order. The six ref values after index can be
        /// updated by the control and are seen by the caller afterwards.
        /// </summary>
        public virtual bool GetPairItem(int totalCount, ref string pstrOut, ref string uRectList, int index, ref string substr, ref int substrLen, ref int substrLeft, ref int substrTop, ref int substrRight, ref int substrBottom)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("GetPairItem", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return ocx.GetPairItem(totalCount, ref pstrOut, ref uRectList, index, ref substr, ref substrLen, ref substrLeft, ref substrTop, ref substrRight, ref substrBottom);
        }

        public virtual bool GetHighlightText(int hWnd, ref string text)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("GetHighlightText", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return ocx.GetHighlightText(hWnd, ref text);
        }

        public virtual bool EnableHighlightCapture(bool bEnable)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("EnableHighlightCapture", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return ocx.EnableHighlightCapture(bEnable);
        }

        public virtual bool GetParagraph(int x, int y, ref string pstrOut, ref int pCursorPos, ref int pRectLeft, ref int pRectTop, ref int pRectRight, ref int pRectBottom)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("GetParagraph", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return ocx.GetParagraph(x, y, ref pstrOut, ref pCursorPos, ref pRectLeft, ref pRectTop, ref pRectRight, ref pRectBottom);
        }

        public virtual void AboutBox()
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("AboutBox", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            ocx.AboutBox();
        }

        protected override void CreateSink()
        {
            try
            {
                eventMulticaster = new AxGetWordEventMulticaster(this);
                // Connects the multicaster to the control's _DGetWordEvents connection point
                // through ocx, so this step depends on AttachInterfaces having set ocx. Any
                // exception is caught and leaves cookie unset.
                cookie = new AxHost.ConnectionPointCookie(ocx, eventMulticaster, typeof(GETWORDLib._DGetWordEvents));
            }
            catch (Exception)
            {
            }
        }

        protected override void DetachSink()
        {
            try
            {
                // If CreateSink never set cookie, this call raises NullReferenceException, which
                // the catch absorbs, so detaching does nothing.
                cookie.Disconnect();
            }
            catch (Exception)
            {
            }
        }

        protected override void AttachInterfaces()
        {
            try
            {
                // If the object from GetOcx cannot be cast to _DGetWord, the InvalidCastException
                // is swallowed and ocx stays null, so later method calls throw
                // InvalidActiveXStateException.
                ocx = ((GETWORDLib._DGetWord)(this.GetOcx()));
            }
            catch (Exception)
            {
            }
        }
    }

    /// <summary>
    /// ClassInterfaceType.None exposes to COM only the implemented _DGetWordEvents interface and no
    /// generated class interface.
    /// </summary>
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    public class AxGetWordEventMulticaster : GETWORDLib._DGetWordEvents
    {
        /// <summary>
        /// The wrapper that created this sink, set once in the constructor.
        /// </summary>
        private AxGetWord parent;

        public AxGetWordEventMulticaster(AxGetWord parent)
        {
            this.parent = parent;
        }
    }
}
