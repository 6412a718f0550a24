/*
 * Adapts COM connection-point events from one container object to .NET event accessors. Each add_
 * method registers a new sink helper with the container's connection point, and each remove_
 * method unregisters the first helper holding an equal delegate. The container is held only
 * through a weak reference given to the constructor, and the connection point is looked up lazily
 * by Init on the first subscription of any kind. Every event kind shares one connection point, one
 * helper list and the lock on this object, so a subscription of one kind keeps the connection
 * alive for all others. When the last helper is removed, the connection point is released and both
 * fields return to null, so the next add starts over with Init.
 */
namespace Interop.zendeLio
{
    internal sealed partial class _IwodFTPDComEvents_EventProvider : _IwodFTPDComEvents_Event, System.IDisposable
    {
        /// <summary>
        /// Weak reference to the object that exposes the connection point, set once by the
        /// constructor, so this provider does not by itself keep that object alive. Init reads its
        /// Target every time it has to connect, including after an earlier connection was released.
        /// </summary>
        private System.WeakReference m_wkConnectionPointContainer;

        /// <summary>
        /// Holds one sink helper per successful add_ call, of any event kind, in subscription
        /// order. It is null until the first Init and null again after the last helper is removed.
        /// Each remove_ method checks for null first, so removing before any add does nothing.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;

        /// <summary>
        /// Connection point found by Init; null means no sink is currently advised. Every add_
        /// method tests this field, not the list, to decide whether Init must run, and the remove_
        /// methods release and clear it together with the list.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Looks up the connection point on the container and starts an empty helper list. The add_
        /// methods call it under the lock only while m_ConnectionPoint is null, so the list it
        /// replaces is either unset or already cleared by a remove_ method. The container must
        /// still be alive: Target returns null once it has been collected, and the
        /// FindConnectionPoint call then throws before either field changes.
        /// </summary>
        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint ppcp = null;
            // FindConnectionPoint identifies the wanted connection point by an interface ID; it is
            // built here from this fixed 16-byte array, passed by ref, and the match comes back
            // through ppcp.
            System.Guid connectionPointGuid = new System.Guid(new byte[] { 81, 87, 187, 51, 177, 166, 137, 78, 188, 213, 115, 136, 65, 96, 38, 193 });
            ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)m_wkConnectionPointContainer.Target).FindConnectionPoint(ref connectionPointGuid, out ppcp);
            // Stored before the list is created; if FindConnectionPoint throws, both fields keep
            // their old values and m_ConnectionPoint stays null, so a later add_ call tries Init
            // again.
            m_ConnectionPoint = (System.Runtime.InteropServices.ComTypes.IConnectionPoint)ppcp;
            // A fresh list each time a connection is set up, so helpers from an earlier
            // connection, which were already unadvised, never reappear in it.
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        /// <summary>
        /// Subscribes one handler to Connecting. Inside the lock it connects lazily, creates a sink
        /// helper, advises it to get a cookie, records cookie and delegate on the helper and
        /// appends it to the shared list. Adding the same delegate twice advises two separate
        /// helpers with two cookies, and it then takes two remove_Connecting calls to detach both.
        /// </summary>
        public void add_Connecting(_IwodFTPDComEvents_ConnectingEventHandler value)
        {
            // Locking on this serializes every add_ and remove_ accessor of this provider, since
            // all of them read and replace the same connection point and list.
            lock (this)
            {
                // This is null both at first use and after a remove_ call released the connection,
                // so the same test also reconnects a provider that was emptied earlier.
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                // The helper is the object handed to Advise as the sink; only its Connecting
                // delegate field is set here and its other delegate fields stay null, which is how
                // each remove_ method tells subscriptions of different kinds apart.
                _IwodFTPDComEvents_SinkHelper val = new _IwodFTPDComEvents_SinkHelper();
                int pdwCookie = 0;
                // Advise returns the cookie that identifies this one subscription; Unadvise in
                // remove_Connecting needs exactly this value, so it is kept on the helper.
                m_ConnectionPoint.Advise((object)val, out pdwCookie);
                val.m_dwCookie = pdwCookie;
                val.m_ConnectingDelegate = value;
                // Appended only after Advise returned, so the list holds only helpers the
                // connection point accepted; if Advise throws, nothing is added.
                m_aEventSinkHelpers.Add((object)val);
            }
        }

        /// <summary>
        /// Detaches the first helper, in subscription order, whose Connecting delegate equals
        /// value, and unadvises its cookie. Helpers of other kinds are skipped because their
        /// Connecting field is null. When no helper matches, or nothing was ever added, the call
        /// changes nothing.
        /// </summary>
        public void remove_Connecting(_IwodFTPDComEvents_ConnectingEventHandler value)
        {
            lock (this)
            {
                // Null before any add and after the connection was released; in both cases there
                // is nothing to detach.
                if (m_aEventSinkHelpers != null)
                {
                    // Read once before the loop; it stays a valid bound because the loop leaves
                    // with break right after the only RemoveAt.
                    int count = m_aEventSinkHelpers.Count;
                    var i = 0;
                    if (0 < count)
                    {
                        // Guarded by 0 < count above, this do-while visits indexes 0 to count - 1,
                        // like a plain for loop.
                        do
                        {
                            var val = (_IwodFTPDComEvents_SinkHelper)m_aEventSinkHelpers[i];
                            // The null check skips helpers made by other add_ methods. Delegate
                            // Equals compares target and method, so a new delegate wrapping the
                            // same method on the same object also matches.
                            if (val.m_ConnectingDelegate != null && val.m_ConnectingDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(i);
                                // Tells the connection point to stop calling this helper, using
                                // the cookie Advise returned for it.
                                m_ConnectionPoint.Unadvise(val.m_dwCookie);
                                // count is the size before RemoveAt, so count <= 1 means the list
                                // is now empty. Example: with helpers [Connecting A, Progress B],
                                // removing A sees count 2 and keeps the connection for B; removing
                                // B later sees count 1 and releases it.
                                if (count <= 1)
                                {
                                    // Drops the runtime's reference on the connection point;
                                    // clearing both fields afterwards makes the next add_ call run
                                    // Init and look the connection point up again.
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject((object)m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                // Only one matching subscription is removed per call; a delegate
                                // added three times needs three calls.
                                break;
                            }
                            i++;
                        } while (i < count);
                    }
                }
            }
        }

        /// <summary>
        /// Same sequence as add_Connecting, but the delegate goes into the LoginPassword field. If
        /// no connection exists yet, this call triggers Init, whichever event kind happens to be
        /// subscribed first.
        /// </summary>
        public void add_LoginPassword(_IwodFTPDComEvents_LoginPasswordEventHandler value)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                _IwodFTPDComEvents_SinkHelper val = new _IwodFTPDComEvents_SinkHelper();
                int pdwCookie = 0;
                m_ConnectionPoint.Advise((object)val, out pdwCookie);
                val.m_dwCookie = pdwCookie;
                // This field alone marks the helper as a LoginPassword subscription, which is what
                // remove_LoginPassword later looks for.
                val.m_LoginPasswordDelegate = value;
                m_aEventSinkHelpers.Add((object)val);
            }
        }

        /// <summary>
        /// Scans from index 0 for the first helper whose LoginPassword delegate equals value.
        /// Example: list [LoginPassword A, Connecting C, LoginPassword A]; the call removes index
        /// 0, unadvises its cookie, sees count 3 and keeps the connection, and the second A helper
        /// stays advised at index 1.
        /// </summary>
        public void remove_LoginPassword(_IwodFTPDComEvents_LoginPasswordEventHandler value)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    int count = m_aEventSinkHelpers.Count;
                    var i = 0;
                    if (0 < count)
                    {
                        do
                        {
                            var val = (_IwodFTPDComEvents_SinkHelper)m_aEventSinkHelpers[i];
                            if (val.m_LoginPasswordDelegate != null && val.m_LoginPasswordDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(val.m_dwCookie);
                                // Release happens only when this helper was the last one of any
                                // kind, not merely the last LoginPassword one.
                                if (count <= 1)
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject((object)m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            i++;
                        } while (i < count);
                    }
                }
            }
        }

        /// <summary>
        /// Registers value for LoginCertificate with its own helper and cookie. The list it joins
        /// is shared with every other event kind, so its Count counts all current subscriptions.
        /// </summary>
        public void add_LoginCertificate(_IwodFTPDComEvents_LoginCertificateEventHandler value)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                _IwodFTPDComEvents_SinkHelper val = new _IwodFTPDComEvents_SinkHelper();
                int pdwCookie = 0;
                m_ConnectionPoint.Advise((object)val, out pdwCookie);
                val.m_dwCookie = pdwCookie;
                val.m_LoginCertificateDelegate = value;
                m_aEventSinkHelpers.Add((object)val);
            }
        }

        /// <summary>
        /// Unadvises and removes the earliest helper holding an equal LoginCertificate delegate.
        /// Passing null removes nothing, since Equals on a delegate returns false for null.
        /// </summary>
        public void remove_LoginCertificate(_IwodFTPDComEvents_LoginCertificateEventHandler value)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    int count = m_aEventSinkHelpers.Count;
                    var i = 0;
                    if (0 < count)
                    {
                        do
                        {
                            var val = (_IwodFTPDComEvents_SinkHelper)m_aEventSinkHelpers[i];
                            if (val.m_LoginCertificateDelegate != null && val.m_LoginCertificateDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(val.m_dwCookie);
                                if (count <= 1)
                                {
                                    // After ReleaseComObject this reference is not to be used
                                    // again, which is why the field is set to null right after it.
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject((object)m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            i++;
                        } while (i < count);
                    }
                }
            }
        }

        /// <summary>
        /// Subscribes value to Disconnected. The cookie is written onto the helper once Advise
        /// returns, so the helper itself carries the cookie to remove_Disconnected.
        /// </summary>
        public void add_Disconnected(_IwodFTPDComEvents_DisconnectedEventHandler value)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                _IwodFTPDComEvents_SinkHelper val = new _IwodFTPDComEvents_SinkHelper();
                int pdwCookie = 0;
                m_ConnectionPoint.Advise((object)val, out pdwCookie);
                val.m_dwCookie = pdwCookie;
                val.m_DisconnectedDelegate = value;
                m_aEventSinkHelpers.Add((object)val);
            }
        }

        /// <summary>
        /// Finds the first helper whose Disconnected delegate equals value and detaches it. With
        /// one Disconnected handler and nothing else subscribed, count is 1, so the connection
        /// point is released and both fields go back to null.
        /// </summary>
        public void remove_Disconnected(_IwodFTPDComEvents_DisconnectedEventHandler value)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    int count = m_aEventSinkHelpers.Count;
                    var i = 0;
                    if (0 < count)
                    {
                        do
                        {
                            var val = (_IwodFTPDComEvents_SinkHelper)m_aEventSinkHelpers[i];
                            if (val.m_DisconnectedDelegate != null && val.m_DisconnectedDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(val.m_dwCookie);
                                if (count <= 1)
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject((object)m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            i++;
                        } while (i < count);
                    }
                }
            }
        }

        /// <summary>
        /// Adds a StateChanged subscription; the helper is appended at the end of the list, after
        /// all earlier subscriptions of any kind.
        /// </summary>
        public void add_StateChanged(_IwodFTPDComEvents_StateChangedEventHandler value)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                _IwodFTPDComEvents_SinkHelper val = new _IwodFTPDComEvents_SinkHelper();
                int pdwCookie = 0;
                m_ConnectionPoint.Advise((object)val, out pdwCookie);
                val.m_dwCookie = pdwCookie;
                val.m_StateChangedDelegate = value;
                m_aEventSinkHelpers.Add((object)val);
            }
        }

        /// <summary>
        /// Removes one StateChanged subscription matching value. Example: S subscribed twice gives
        /// [StateChanged S, StateChanged S]; the first call removes index 0 with count 2, the
        /// second call sees count 1 and also releases the connection point.
        /// </summary>
        public void remove_StateChanged(_IwodFTPDComEvents_StateChangedEventHandler value)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    int count = m_aEventSinkHelpers.Count;
                    var i = 0;
                    if (0 < count)
                    {
                        do
                        {
                            var val = (_IwodFTPDComEvents_SinkHelper)m_aEventSinkHelpers[i];
                            if (val.m_StateChangedDelegate != null && val.m_StateChangedDelegate.Equals(value))
                            {
                                // The helper leaves the list here, and its cookie is unadvised on
                                // the next line, under the same lock.
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(val.m_dwCookie);
                                if (count <= 1)
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject((object)m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            i++;
                        } while (i < count);
                    }
                }
            }
        }

        /// <summary>
        /// Registers value for ListDir. Because m_ConnectionPoint is checked under the lock, two
        /// threads subscribing at once still share one connection and one list.
        /// </summary>
        public void add_ListDir(_IwodFTPDComEvents_ListDirEventHandler value)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                _IwodFTPDComEvents_SinkHelper val = new _IwodFTPDComEvents_SinkHelper();
                int pdwCookie = 0;
                m_ConnectionPoint.Advise((object)val, out pdwCookie);
                val.m_dwCookie = pdwCookie;
                val.m_ListDirDelegate = value;
                m_aEventSinkHelpers.Add((object)val);
            }
        }

        /// <summary>
        /// Detaches the first helper whose ListDir delegate equals value. A ListDir handler that
        /// was never added leaves the list and the connection untouched, even though the loop
        /// visits every helper.
        /// </summary>
        public void remove_ListDir(_IwodFTPDComEvents_ListDirEventHandler value)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    int count = m_aEventSinkHelpers.Count;
                    var i = 0;
                    if (0 < count)
                    {
                        do
                        {
                            var val = (_IwodFTPDComEvents_SinkHelper)m_aEventSinkHelpers[i];
                            if (val.m_ListDirDelegate != null && val.m_ListDirDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(val.m_dwCookie);
                                // count still holds the pre-removal size; with 2 helpers before
                                // the call, one remains, and the connection stays open for it.
                                if (count <= 1)
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject((object)m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            i++;
                        } while (i < count);
                    }
                }
            }
        }

        /// <summary>
        /// Registers value for DownloadFile through a new helper advised on the shared connection
        /// point.
        /// </summary>
        public void add_DownloadFile(_IwodFTPDComEvents_DownloadFileEventHandler value)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                _IwodFTPDComEvents_SinkHelper val = new _IwodFTPDComEvents_SinkHelper();
                int pdwCookie = 0;
                m_ConnectionPoint.Advise((object)val, out pdwCookie);
                val.m_dwCookie = pdwCookie;
                val.m_DownloadFileDelegate = value;
                m_aEventSinkHelpers.Add((object)val);
            }
        }

        /// <summary>
        /// Removes the earliest helper with an equal DownloadFile delegate. The break right after
        /// the match keeps the loop from reading indexes that shifted when RemoveAt closed the gap.
        /// </summary>
        public void remove_DownloadFile(_IwodFTPDComEvents_DownloadFileEventHandler value)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    int count = m_aEventSinkHelpers.Count;
                    var i = 0;
                    if (0 < count)
                    {
                        do
                        {
                            var val = (_IwodFTPDComEvents_SinkHelper)m_aEventSinkHelpers[i];
                            if (val.m_DownloadFileDelegate != null && val.m_DownloadFileDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(val.m_dwCookie);
                                // Release only when count was 1 before removal, meaning this
                                // DownloadFile helper was the sole subscriber left.
                                if (count <= 1)
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject((object)m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            i++;
                        } while (i < count);
                    }
                }
            }
        }

        /// <summary>
        /// Registers value for UploadFile; subscribing after an earlier full release runs Init
        /// again and gets a new cookie sequence from the connection point it finds.
        /// </summary>
        public void add_UploadFile(_IwodFTPDComEvents_UploadFileEventHandler value)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                _IwodFTPDComEvents_SinkHelper val = new _IwodFTPDComEvents_SinkHelper();
                int pdwCookie = 0;
                m_ConnectionPoint.Advise((object)val, out pdwCookie);
                val.m_dwCookie = pdwCookie;
                val.m_UploadFileDelegate = value;
                m_aEventSinkHelpers.Add((object)val);
            }
        }

        /// <summary>
        /// Detaches one UploadFile subscription equal to value and unadvises its cookie. Helpers
        /// created for other events are skipped by the null check on the UploadFile field.
        /// </summary>
        public void remove_UploadFile(_IwodFTPDComEvents_UploadFileEventHandler value)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    int count = m_aEventSinkHelpers.Count;
                    var i = 0;
                    if (0 < count)
                    {
                        do
                        {
                            var val = (_IwodFTPDComEvents_SinkHelper)m_aEventSinkHelpers[i];
                            if (val.m_UploadFileDelegate != null && val.m_UploadFileDelegate.Equals(value))
                            {
                                // RemoveAt shifts later helpers down by one index; that is
                                // harmless here because the loop breaks right after.
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(val.m_dwCookie);
                                if (count <= 1)
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject((object)m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            i++;
                        } while (i < count);
                    }
                }
            }
        }

        /// <summary>
        /// Registers value for RemoveDir; the helper's other delegate fields stay null.
        /// </summary>
        public void add_RemoveDir(_IwodFTPDComEvents_RemoveDirEventHandler value)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                _IwodFTPDComEvents_SinkHelper val = new _IwodFTPDComEvents_SinkHelper();
                int pdwCookie = 0;
                m_ConnectionPoint.Advise((object)val, out pdwCookie);
                val.m_dwCookie = pdwCookie;
                val.m_RemoveDirDelegate = value;
                m_aEventSinkHelpers.Add((object)val);
            }
        }

        /// <summary>
        /// Removes the first helper whose RemoveDir delegate equals value. Example: [Command X,
        /// RemoveDir R] and remove_RemoveDir(R) matches at index 1 with count 2, so the connection
        /// stays for X.
        /// </summary>
        public void remove_RemoveDir(_IwodFTPDComEvents_RemoveDirEventHandler value)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    int count = m_aEventSinkHelpers.Count;
                    var i = 0;
                    if (0 < count)
                    {
                        do
                        {
                            var val = (_IwodFTPDComEvents_SinkHelper)m_aEventSinkHelpers[i];
                            if (val.m_RemoveDirDelegate != null && val.m_RemoveDirDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(val.m_dwCookie);
                                // The connection is kept while any helper of any kind remains in
                                // the list.
                                if (count <= 1)
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject((object)m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            i++;
                        } while (i < count);
                    }
                }
            }
        }

        /// <summary>
        /// Registers value for DeleteFile, initializing the connection if this is the first
        /// subscription since construction or since the last release.
        /// </summary>
        public void add_DeleteFile(_IwodFTPDComEvents_DeleteFileEventHandler value)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                _IwodFTPDComEvents_SinkHelper val = new _IwodFTPDComEvents_SinkHelper();
                int pdwCookie = 0;
                m_ConnectionPoint.Advise((object)val, out pdwCookie);
                val.m_dwCookie = pdwCookie;
                val.m_DeleteFileDelegate = value;
                m_aEventSinkHelpers.Add((object)val);
            }
        }

        /// <summary>
        /// Detaches the earliest DeleteFile subscription equal to value. If the list was cleared by
        /// an earlier removal, the null check makes this a no-op.
        /// </summary>
        public void remove_DeleteFile(_IwodFTPDComEvents_DeleteFileEventHandler value)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    int count = m_aEventSinkHelpers.Count;
                    var i = 0;
                    if (0 < count)
                    {
                        do
                        {
                            var val = (_IwodFTPDComEvents_SinkHelper)m_aEventSinkHelpers[i];
                            if (val.m_DeleteFileDelegate != null && val.m_DeleteFileDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(val.m_dwCookie);
                                if (count <= 1)
                                {
                                    // Releasing here balances the reference obtained when Init
                                    // ran; the next subscription obtains a new one.
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject((object)m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            i++;
                        } while (i < count);
                    }
                }
            }
        }

        /// <summary>
        /// Registers value for MakeDir with a fresh helper and cookie.
        /// </summary>
        public void add_MakeDir(_IwodFTPDComEvents_MakeDirEventHandler value)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                _IwodFTPDComEvents_SinkHelper val = new _IwodFTPDComEvents_SinkHelper();
                int pdwCookie = 0;
                m_ConnectionPoint.Advise((object)val, out pdwCookie);
                val.m_dwCookie = pdwCookie;
                val.m_MakeDirDelegate = value;
                m_aEventSinkHelpers.Add((object)val);
            }
        }

        /// <summary>
        /// Removes one MakeDir subscription matching value. Equality is by delegate value, so value
        /// does not have to be the same delegate instance that was added.
        /// </summary>
        public void remove_MakeDir(_IwodFTPDComEvents_MakeDirEventHandler value)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    int count = m_aEventSinkHelpers.Count;
                    var i = 0;
                    if (0 < count)
                    {
                        do
                        {
                            var val = (_IwodFTPDComEvents_SinkHelper)m_aEventSinkHelpers[i];
                            if (val.m_MakeDirDelegate != null && val.m_MakeDirDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(val.m_dwCookie);
                                // The last-helper test uses the count taken before the loop, not a
                                // re-read of the list.
                                if (count <= 1)
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject((object)m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            i++;
                        } while (i < count);
                    }
                }
            }
        }

        /// <summary>
        /// Registers value for Rename; each call produces a separate advised helper even when value
        /// is already subscribed.
        /// </summary>
        public void add_Rename(_IwodFTPDComEvents_RenameEventHandler value)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                _IwodFTPDComEvents_SinkHelper val = new _IwodFTPDComEvents_SinkHelper();
                int pdwCookie = 0;
                m_ConnectionPoint.Advise((object)val, out pdwCookie);
                val.m_dwCookie = pdwCookie;
                val.m_RenameDelegate = value;
                m_aEventSinkHelpers.Add((object)val);
            }
        }

        /// <summary>
        /// Detaches the first helper with an equal Rename delegate. Example: Rename R added twice
        /// and Site T once gives [Rename R, Site T, Rename R]; one call removes index 0 and leaves
        /// two helpers and the connection in place.
        /// </summary>
        public void remove_Rename(_IwodFTPDComEvents_RenameEventHandler value)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    int count = m_aEventSinkHelpers.Count;
                    var i = 0;
                    if (0 < count)
                    {
                        do
                        {
                            var val = (_IwodFTPDComEvents_SinkHelper)m_aEventSinkHelpers[i];
                            if (val.m_RenameDelegate != null && val.m_RenameDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(val.m_dwCookie);
                                // Only when that removal empties the list are the connection point
                                // and list dropped together.
                                if (count <= 1)
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject((object)m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            i++;
                        } while (i < count);
                    }
                }
            }
        }

        /// <summary>
        /// Registers value for Command through a new helper on the shared connection point.
        /// </summary>
        public void add_Command(_IwodFTPDComEvents_CommandEventHandler value)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                _IwodFTPDComEvents_SinkHelper val = new _IwodFTPDComEvents_SinkHelper();
                int pdwCookie = 0;
                m_ConnectionPoint.Advise((object)val, out pdwCookie);
                val.m_dwCookie = pdwCookie;
                val.m_CommandDelegate = value;
                m_aEventSinkHelpers.Add((object)val);
            }
        }

        /// <summary>
        /// Removes the first Command subscription equal to value and unadvises it with the cookie
        /// stored by add_Command.
        /// </summary>
        public void remove_Command(_IwodFTPDComEvents_CommandEventHandler value)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    int count = m_aEventSinkHelpers.Count;
                    var i = 0;
                    if (0 < count)
                    {
                        do
                        {
                            var val = (_IwodFTPDComEvents_SinkHelper)m_aEventSinkHelpers[i];
                            if (val.m_CommandDelegate != null && val.m_CommandDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(i);
                                // Each helper has its own cookie, so this stops only this one
                                // helper, never the other subscriptions on the same connection
                                // point.
                                m_ConnectionPoint.Unadvise(val.m_dwCookie);
                                if (count <= 1)
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject((object)m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            i++;
                        } while (i < count);
                    }
                }
            }
        }

        /// <summary>
        /// Registers value for Response; the cookie and delegate are both recorded before the
        /// helper joins the list.
        /// </summary>
        public void add_Response(_IwodFTPDComEvents_ResponseEventHandler value)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                _IwodFTPDComEvents_SinkHelper val = new _IwodFTPDComEvents_SinkHelper();
                int pdwCookie = 0;
                m_ConnectionPoint.Advise((object)val, out pdwCookie);
                val.m_dwCookie = pdwCookie;
                val.m_ResponseDelegate = value;
                m_aEventSinkHelpers.Add((object)val);
            }
        }

        /// <summary>
        /// Detaches one Response subscription matching value. A call for a handler that appears
        /// only under another event kind finds nothing, since the Response field of that helper is
        /// null.
        /// </summary>
        public void remove_Response(_IwodFTPDComEvents_ResponseEventHandler value)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    int count = m_aEventSinkHelpers.Count;
                    var i = 0;
                    if (0 < count)
                    {
                        do
                        {
                            var val = (_IwodFTPDComEvents_SinkHelper)m_aEventSinkHelpers[i];
                            if (val.m_ResponseDelegate != null && val.m_ResponseDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(val.m_dwCookie);
                                // count <= 1 also covers the sole helper of the list being a
                                // Response one that just got removed.
                                if (count <= 1)
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject((object)m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            i++;
                        } while (i < count);
                    }
                }
            }
        }

        /// <summary>
        /// Registers value for Connected with its own helper and cookie.
        /// </summary>
        public void add_Connected(_IwodFTPDComEvents_ConnectedEventHandler value)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                _IwodFTPDComEvents_SinkHelper val = new _IwodFTPDComEvents_SinkHelper();
                int pdwCookie = 0;
                m_ConnectionPoint.Advise((object)val, out pdwCookie);
                val.m_dwCookie = pdwCookie;
                val.m_ConnectedDelegate = value;
                m_aEventSinkHelpers.Add((object)val);
            }
        }

        /// <summary>
        /// Removes the earliest helper whose Connected delegate equals value; a helper registered
        /// through add_Connecting does not match here, because it fills a different field.
        /// </summary>
        public void remove_Connected(_IwodFTPDComEvents_ConnectedEventHandler value)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    int count = m_aEventSinkHelpers.Count;
                    var i = 0;
                    if (0 < count)
                    {
                        do
                        {
                            var val = (_IwodFTPDComEvents_SinkHelper)m_aEventSinkHelpers[i];
                            if (val.m_ConnectedDelegate != null && val.m_ConnectedDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(val.m_dwCookie);
                                // When the list held just this helper, the connection point is
                                // released and the fields are cleared.
                                if (count <= 1)
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject((object)m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            i++;
                        } while (i < count);
                    }
                }
            }
        }

        /// <summary>
        /// Registers value for ChangeDir; Init runs first if no connection point is held.
        /// </summary>
        public void add_ChangeDir(_IwodFTPDComEvents_ChangeDirEventHandler value)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                _IwodFTPDComEvents_SinkHelper val = new _IwodFTPDComEvents_SinkHelper();
                int pdwCookie = 0;
                m_ConnectionPoint.Advise((object)val, out pdwCookie);
                val.m_dwCookie = pdwCookie;
                val.m_ChangeDirDelegate = value;
                m_aEventSinkHelpers.Add((object)val);
            }
        }

        /// <summary>
        /// Detaches the first ChangeDir subscription equal to value and unadvises it.
        /// </summary>
        public void remove_ChangeDir(_IwodFTPDComEvents_ChangeDirEventHandler value)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    int count = m_aEventSinkHelpers.Count;
                    var i = 0;
                    if (0 < count)
                    {
                        do
                        {
                            var val = (_IwodFTPDComEvents_SinkHelper)m_aEventSinkHelpers[i];
                            if (val.m_ChangeDirDelegate != null && val.m_ChangeDirDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(val.m_dwCookie);
                                // Example: after add_ChangeDir(D) on an empty provider, the list
                                // is [ChangeDir D]; remove_ChangeDir(D) sees count 1 and releases,
                                // leaving the provider as it was before the add.
                                if (count <= 1)
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject((object)m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            i++;
                        } while (i < count);
                    }
                }
            }
        }

        /// <summary>
        /// Registers value for Progress; Progress and Progress64 live in separate fields, so each
        /// has its own subscriptions.
        /// </summary>
        public void add_Progress(_IwodFTPDComEvents_ProgressEventHandler value)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                _IwodFTPDComEvents_SinkHelper val = new _IwodFTPDComEvents_SinkHelper();
                int pdwCookie = 0;
                m_ConnectionPoint.Advise((object)val, out pdwCookie);
                val.m_dwCookie = pdwCookie;
                val.m_ProgressDelegate = value;
                m_aEventSinkHelpers.Add((object)val);
            }
        }

        /// <summary>
        /// Removes one Progress subscription equal to value; a Progress64 helper with the same
        /// handler is not touched.
        /// </summary>
        public void remove_Progress(_IwodFTPDComEvents_ProgressEventHandler value)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    int count = m_aEventSinkHelpers.Count;
                    var i = 0;
                    if (0 < count)
                    {
                        do
                        {
                            var val = (_IwodFTPDComEvents_SinkHelper)m_aEventSinkHelpers[i];
                            if (val.m_ProgressDelegate != null && val.m_ProgressDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(val.m_dwCookie);
                                // Release occurs only after the last helper of any kind is gone.
                                if (count <= 1)
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject((object)m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            i++;
                        } while (i < count);
                    }
                }
            }
        }

        /// <summary>
        /// Registers value for Progress64 through its own helper and cookie.
        /// </summary>
        public void add_Progress64(_IwodFTPDComEvents_Progress64EventHandler value)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                _IwodFTPDComEvents_SinkHelper val = new _IwodFTPDComEvents_SinkHelper();
                int pdwCookie = 0;
                m_ConnectionPoint.Advise((object)val, out pdwCookie);
                val.m_dwCookie = pdwCookie;
                val.m_Progress64Delegate = value;
                m_aEventSinkHelpers.Add((object)val);
            }
        }

        /// <summary>
        /// Detaches the first Progress64 subscription matching value and unadvises its cookie.
        /// </summary>
        public void remove_Progress64(_IwodFTPDComEvents_Progress64EventHandler value)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    int count = m_aEventSinkHelpers.Count;
                    var i = 0;
                    if (0 < count)
                    {
                        do
                        {
                            var val = (_IwodFTPDComEvents_SinkHelper)m_aEventSinkHelpers[i];
                            if (val.m_Progress64Delegate != null && val.m_Progress64Delegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(val.m_dwCookie);
                                // With helpers [Progress64 P, Progress Q], removing P sees count 2
                                // and keeps the connection for Q.
                                if (count <= 1)
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject((object)m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            i++;
                        } while (i < count);
                    }
                }
            }
        }

        /// <summary>
        /// Registers value for Site, sharing the connection point with every other event kind.
        /// </summary>
        public void add_Site(_IwodFTPDComEvents_SiteEventHandler value)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                _IwodFTPDComEvents_SinkHelper val = new _IwodFTPDComEvents_SinkHelper();
                int pdwCookie = 0;
                m_ConnectionPoint.Advise((object)val, out pdwCookie);
                val.m_dwCookie = pdwCookie;
                val.m_SiteDelegate = value;
                m_aEventSinkHelpers.Add((object)val);
            }
        }

        /// <summary>
        /// Removes the earliest helper whose Site delegate equals value and unadvises it.
        /// </summary>
        public void remove_Site(_IwodFTPDComEvents_SiteEventHandler value)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    int count = m_aEventSinkHelpers.Count;
                    var i = 0;
                    if (0 < count)
                    {
                        do
                        {
                            var val = (_IwodFTPDComEvents_SinkHelper)m_aEventSinkHelpers[i];
                            if (val.m_SiteDelegate != null && val.m_SiteDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(val.m_dwCookie);
                                // Release and clearing happen under the same lock that add_
                                // methods take, so an add cannot observe a released connection
                                // point that is still stored.
                                if (count <= 1)
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject((object)m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            i++;
                        } while (i < count);
                    }
                }
            }
        }

        /// <summary>
        /// Registers value for TransferComplete, appending a new helper advised on the shared
        /// connection point.
        /// </summary>
        public void add_TransferComplete(_IwodFTPDComEvents_TransferCompleteEventHandler value)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                _IwodFTPDComEvents_SinkHelper val = new _IwodFTPDComEvents_SinkHelper();
                int pdwCookie = 0;
                m_ConnectionPoint.Advise((object)val, out pdwCookie);
                val.m_dwCookie = pdwCookie;
                val.m_TransferCompleteDelegate = value;
                m_aEventSinkHelpers.Add((object)val);
            }
        }

        /// <summary>
        /// Detaches one TransferComplete subscription equal to value; others with the same handler
        /// stay advised until removed by further calls.
        /// </summary>
        public void remove_TransferComplete(_IwodFTPDComEvents_TransferCompleteEventHandler value)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    int count = m_aEventSinkHelpers.Count;
                    var i = 0;
                    if (0 < count)
                    {
                        do
                        {
                            var val = (_IwodFTPDComEvents_SinkHelper)m_aEventSinkHelpers[i];
                            if (val.m_TransferCompleteDelegate != null && val.m_TransferCompleteDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(val.m_dwCookie);
                                // The list and connection are dropped together, keeping the rule
                                // that both are null or both are set.
                                if (count <= 1)
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject((object)m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            i++;
                        } while (i < count);
                    }
                }
            }
        }

        /// <summary>
        /// Registers value for ListDirData; a helper from add_ListDir is distinct and matches only
        /// remove_ListDir.
        /// </summary>
        public void add_ListDirData(_IwodFTPDComEvents_ListDirDataEventHandler value)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                _IwodFTPDComEvents_SinkHelper val = new _IwodFTPDComEvents_SinkHelper();
                int pdwCookie = 0;
                m_ConnectionPoint.Advise((object)val, out pdwCookie);
                val.m_dwCookie = pdwCookie;
                val.m_ListDirDataDelegate = value;
                m_aEventSinkHelpers.Add((object)val);
            }
        }

        /// <summary>
        /// Removes the first ListDirData subscription matching value and unadvises it.
        /// </summary>
        public void remove_ListDirData(_IwodFTPDComEvents_ListDirDataEventHandler value)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    int count = m_aEventSinkHelpers.Count;
                    var i = 0;
                    if (0 < count)
                    {
                        do
                        {
                            var val = (_IwodFTPDComEvents_SinkHelper)m_aEventSinkHelpers[i];
                            if (val.m_ListDirDataDelegate != null && val.m_ListDirDataDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(val.m_dwCookie);
                                // Release only when this was the sole helper left in the shared
                                // list.
                                if (count <= 1)
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject((object)m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            i++;
                        } while (i < count);
                    }
                }
            }
        }

        /// <summary>
        /// Registers value for CryptoInformation with a new helper and cookie.
        /// </summary>
        public void add_CryptoInformation(_IwodFTPDComEvents_CryptoInformationEventHandler value)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                _IwodFTPDComEvents_SinkHelper val = new _IwodFTPDComEvents_SinkHelper();
                int pdwCookie = 0;
                m_ConnectionPoint.Advise((object)val, out pdwCookie);
                val.m_dwCookie = pdwCookie;
                val.m_CryptoInformationDelegate = value;
                m_aEventSinkHelpers.Add((object)val);
            }
        }

        /// <summary>
        /// Detaches the earliest CryptoInformation subscription equal to value; with no match the
        /// list and connection stay as they were.
        /// </summary>
        public void remove_CryptoInformation(_IwodFTPDComEvents_CryptoInformationEventHandler value)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    int count = m_aEventSinkHelpers.Count;
                    var i = 0;
                    if (0 < count)
                    {
                        do
                        {
                            var val = (_IwodFTPDComEvents_SinkHelper)m_aEventSinkHelpers[i];
                            if (val.m_CryptoInformationDelegate != null && val.m_CryptoInformationDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(val.m_dwCookie);
                                // Example: [CryptoInformation K] alone gives count 1, so removing
                                // K releases the connection point.
                                if (count <= 1)
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject((object)m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            i++;
                        } while (i < count);
                    }
                }
            }
        }

        /// <summary>
        /// Registers value for FileTransferData through its own advised helper.
        /// </summary>
        public void add_FileTransferData(_IwodFTPDComEvents_FileTransferDataEventHandler value)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                _IwodFTPDComEvents_SinkHelper val = new _IwodFTPDComEvents_SinkHelper();
                int pdwCookie = 0;
                m_ConnectionPoint.Advise((object)val, out pdwCookie);
                val.m_dwCookie = pdwCookie;
                val.m_FileTransferDataDelegate = value;
                m_aEventSinkHelpers.Add((object)val);
            }
        }

        /// <summary>
        /// Removes one FileTransferData subscription matching value and unadvises its cookie.
        /// </summary>
        public void remove_FileTransferData(_IwodFTPDComEvents_FileTransferDataEventHandler value)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    int count = m_aEventSinkHelpers.Count;
                    var i = 0;
                    if (0 < count)
                    {
                        do
                        {
                            var val = (_IwodFTPDComEvents_SinkHelper)m_aEventSinkHelpers[i];
                            if (val.m_FileTransferDataDelegate != null && val.m_FileTransferDataDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(val.m_dwCookie);
                                // Connection kept while other helpers remain, whatever their kind.
                                if (count <= 1)
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject((object)m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            i++;
                        } while (i < count);
                    }
                }
            }
        }

        /// <summary>
        /// Registers value for TransferStatus; like every add_ method, it relies on Init having set
        /// both m_ConnectionPoint and the list.
        /// </summary>
        public void add_TransferStatus(_IwodFTPDComEvents_TransferStatusEventHandler value)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                _IwodFTPDComEvents_SinkHelper val = new _IwodFTPDComEvents_SinkHelper();
                int pdwCookie = 0;
                m_ConnectionPoint.Advise((object)val, out pdwCookie);
                val.m_dwCookie = pdwCookie;
                val.m_TransferStatusDelegate = value;
                m_aEventSinkHelpers.Add((object)val);
            }
        }

        /// <summary>
        /// Detaches the first TransferStatus subscription equal to value and unadvises it with its
        /// stored cookie.
        /// </summary>
        public void remove_TransferStatus(_IwodFTPDComEvents_TransferStatusEventHandler value)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    int count = m_aEventSinkHelpers.Count;
                    var i = 0;
                    if (0 < count)
                    {
                        do
                        {
                            var val = (_IwodFTPDComEvents_SinkHelper)m_aEventSinkHelpers[i];
                            if (val.m_TransferStatusDelegate != null && val.m_TransferStatusDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(val.m_dwCookie);
                                // After this release the provider holds no connection until the
                                // next add_ call of any kind.
                                if (count <= 1)
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject((object)m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            i++;
                        } while (i < count);
                    }
                }
            }
        }

        /// <summary>
        /// Takes the event source; the cast to IConnectionPointContainer throws
        /// InvalidCastException right here if the object does not implement it, which is why Init
        /// can cast Target without checking. No connection is made yet; the first add_ call does
        /// that.
        /// </summary>
        public _IwodFTPDComEvents_EventProvider(object container)
        {
            // trackResurrection false makes this a short weak reference: Target turns null as soon
            // as the object becomes unreachable, before any finalization.
            m_wkConnectionPointContainer = new System.WeakReference((object)(System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)container, false);
        }

        /// <summary>
        /// Runs Finalize directly, then GC.SuppressFinalize tells the garbage collector not to run
        /// this object's finalizer again later.
        /// </summary>
        public void Dispose()
        {
            Finalize();
            System.GC.SuppressFinalize(this);
        }
    }
}
