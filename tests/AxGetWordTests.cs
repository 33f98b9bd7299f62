/*
 * Checks that the AxGetWord wrapper passes each call on to the outside word-capture control and
 * hands back its answers. It does this by putting a recording proxy into the wrapper's private ocx
 * field. The proxy marks each ref output with its argument position and derives return values from
 * the inputs, so each test can predict the outputs exactly and compare the recorded call list. One
 * test leaves the field empty to check that every public method refuses to run without a control.
 */
namespace AxGETWORDLib.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.Remoting.Messaging;
    using System.Runtime.Remoting.Proxies;
    using System.Windows.Forms;
    using Xunit;

    public class AxGetWordTests
    {
        /// <summary>
        /// Exposes the protected AttachInterfaces and DetachSink so a test can drive the attach and
        /// detach steps itself.
        /// </summary>
        private class Host : AxGetWord
        {
            public void Attach()
            {
                AttachInterfaces();
            }

            public void Detach()
            {
                DetachSink();
            }
        }

        /// <summary>
        /// Test double of the outside control: records each call, sets each ref output to its input
        /// marked with its position, returns the negated first bool argument (true when there is none)
        /// or the sum of the int arguments.
        /// </summary>
        private class Recorder : RealProxy
        {
            public readonly List<string> Calls = new List<string>();

            public Recorder() : base(typeof(GETWORDLib._DGetWord))
            {
            }

            /// <summary>
            /// Example: GetPairItem(15,t@5,r@6,1,i,10,20,30,40,50) comes back with i@4 at position
            /// 4 and lengths 10+5=15 through 50+9=59, and returns true because it has no bool
            /// argument.
            /// </summary>
            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                var args = call.Args;
                // The call is recorded before the ref arguments are changed, so Calls shows what
                // the wrapper sent, not what it got back.
                Calls.Add(call.MethodName + "(" + string.Join(",", args) + ")");
                var parameters = call.MethodBase.GetParameters();
                for (int i = 0; i < args.Length; i++)
                {
                    if (parameters[i].ParameterType.IsByRef)
                    {
                        // The object cast lets the two branches share one type. Ints grow by their
                        // position, and every other ref value, in practice a string, gets "@" and
                        // its position appended.
                        args[i] = args[i] is int n ? n + i : (object)(args[i] + "@" + i);
                    }
                }
                var returnType = ((MethodInfo)call.MethodBase).ReturnType;
                object result = null;
                if (returnType == typeof(bool))
                {
                    // With no bool argument, FirstOrDefault yields false, so the result is true.
                    // EnableHotkeyCapture(false,2,65) returns true and EnableCursorCapture(true)
                    // returns false.
                    result = !args.OfType<bool>().FirstOrDefault();
                }
                else if (returnType == typeof(int))
                {
                    // The sum includes ref ints that were already adjusted.
                    // GetRectStringPairs(5,1,2,3,4,...) has only value ints, so it gives 15.
                    result = args.OfType<int>().Sum();
                }
                // Passing the changed args as out arguments is what carries the marked ref values
                // back to the caller's variables.
                return new ReturnMessage(result, args, args.Length, call.LogicalCallContext, call);
            }
        }

        private readonly Host control = new Host();
        private readonly Recorder ocx = new Recorder();

        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts with an empty Calls list
        /// and a fresh wrapper.
        /// </summary>
        public AxGetWordTests()
        {
            // What AxHost.GetOcx() hands to AttachInterfaces on Windows.
            typeof(AxGetWord).GetField("ocx", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(control, ocx.GetTransparentProxy());
        }

        [Fact]
        public void UnattachedControlRefusesEveryMethodByName()
        {
            var unattached = new Host();
            unattached.Attach();
            // DeclaredOnly limits the check to the wrapper's own 16 public methods. Inherited
            // members such as ShowAboutBox are checked separately below.
            var methods = typeof(AxGetWord).GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            Assert.Equal(16, methods.Length);
            foreach (var method in methods)
            {
                // A ref parameter's type is a by-ref type, not a value type, so it gets null, as
                // reference parameters do. Reflection passes null as the default for value types.
                var args = method.GetParameters().Select(p => p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray();
                // Reflection wraps whatever the method throws, so the real exception is unwrapped
                // and checked through InnerException.
                var e = Assert.Throws<TargetInvocationException>(() => method.Invoke(unattached, args));
                Assert.IsType<AxHost.InvalidActiveXStateException>(e.InnerException);
                Assert.Equal("Invoke:" + method.Name, e.InnerException.ToString());
            }
            var about = Assert.Throws<AxHost.InvalidActiveXStateException>(() => unattached.ShowAboutBox());
            Assert.EndsWith("Invoke:AboutBox", about.ToString());
            unattached.Detach();
        }

        [Fact]
        public void LicenseIdReachesTheControl()
        {
            control.SetLicenseID("test-id");
            Assert.Equal(new[] { "SetLicenseID(test-id)" }, ocx.Calls);
        }

        [Fact]
        public void NotifyWindowAndDelayReachTheControl()
        {
            control.SetNofityWnd(11);
            control.UnSetNofityWnd(12);
            control.SetDelay(300);
            Assert.Equal(new[] { "SetNofityWnd(11)", "UnSetNofityWnd(12)", "SetDelay(300)" }, ocx.Calls);
        }

        [Fact]
        public void CaptureSwitchesPassFlagsAndReturnTheAnswer()
        {
            Assert.False(control.EnableCursorCapture(true));
            Assert.True(control.EnableHotkeyCapture(false, 2, 65));
            Assert.False(control.EnableHighlightCapture(true));
            Assert.Equal(new[] { "EnableCursorCapture(True)", "EnableHotkeyCapture(False,2,65)", "EnableHighlightCapture(True)" }, ocx.Calls);
        }

        [Fact]
        public void WordAtPointComesBackAndIsGivenBack()
        {
            string word = "w";
            int cursor = 10;
            Assert.True(control.GetString(3, 7, ref word, ref cursor));
            // GetString's ref string sits at position 2 and its cursor at 3, so w becomes w@2 and
            // 10 becomes 13.
            Assert.Equal("w@2", word);
            Assert.Equal(13, cursor);
            Assert.True(control.FreeString(ref word));
            // The second mark, @0, shows that FreeString received the string exactly as GetString
            // had returned it.
            Assert.Equal("w@2@0", word);
            Assert.Equal(new[] { "GetString(3,7,w,10)", "FreeString(w@2)" }, ocx.Calls);
        }

        [Fact]
        public void TextInRectangleComesBack()
        {
            string text = "t";
            Assert.True(control.GetRectString(5, 1, 2, 3, 4, ref text));
            // The ref string is the sixth argument, after the window and four edges, so it is
            // marked @5.
            Assert.Equal("t@5", text);
            Assert.Equal(new[] { "GetRectString(5,1,2,3,4,t)" }, ocx.Calls);
        }

        [Fact]
        public void PairsInRectangleFeedGetPairItemAndAreFreed()
        {
            string text = "t", rects = "r", item = "i";
            int length = 10, left = 20, top = 30, right = 40, bottom = 50;
            int count = control.GetRectStringPairs(5, 1, 2, 3, 4, ref text, ref rects);
            // The count is the sum of the window handle and the four edges, 5+1+2+3+4, and it is
            // then passed back in as totalCount.
            Assert.Equal(15, count);
            Assert.True(control.GetPairItem(count, ref text, ref rects, 1, ref item, ref length, ref left, ref top, ref right, ref bottom));
            Assert.Equal(new object[] { "t@5@1", "r@6@2", "i@4", 15, 26, 37, 48, 59 }, new object[] { text, rects, item, length, left, top, right, bottom });
            Assert.True(control.FreePairs(ref text, ref rects));
            Assert.Equal(new[] { "t@5@1@0", "r@6@2@1" }, new[] { text, rects });
            Assert.Equal(new[] { "GetRectStringPairs(5,1,2,3,4,t,r)", "GetPairItem(15,t@5,r@6,1,i,10,20,30,40,50)", "FreePairs(t@5@1,r@6@2)" }, ocx.Calls);
        }

        [Fact]
        public void HighlightedTextComesBack()
        {
            string text = "h";
            Assert.True(control.GetHighlightText(8, ref text));
            Assert.Equal("h@1", text);
            Assert.Equal(new[] { "GetHighlightText(8,h)" }, ocx.Calls);
        }

        [Fact]
        public void ParagraphAtPointComesBackWithItsRectangle()
        {
            string text = "p";
            int cursor = 10, left = 20, top = 30, right = 40, bottom = 50;
            Assert.True(control.GetParagraph(3, 7, ref text, ref cursor, ref left, ref top, ref right, ref bottom));
            // Each ref int grows by its position: cursor 10+3, left 20+4, top 30+5, right 40+6,
            // bottom 50+7.
            Assert.Equal(new object[] { "p@2", 13, 24, 35, 46, 57 }, new object[] { text, cursor, left, top, right, bottom });
            Assert.Equal(new[] { "GetParagraph(3,7,p,10,20,30,40,50)" }, ocx.Calls);
        }

        [Fact]
        public void AboutCommandReachesTheControl()
        {
            control.ShowAboutBox();
            Assert.Equal(new[] { "AboutBox()" }, ocx.Calls);
        }
    }
}
