/*
 * Limits how many pages keep their image in memory to the processor count. Push moves a page to
 * the end of a shared list, so the front holds the pages pushed least recently. Once the list is
 * longer than the limit, Push wakes a single background thread. That thread takes the oldest page
 * it can lock without waiting and saves it to its page file with letters and frames. It then
 * closes the file, frees the image and zeroes the handle; Unregister just drops a page from the
 * list.
 */
using System;
using System.Collections.Generic;
using System.Security;
using System.Threading;
using Galtarix.OmniPageCSDK.CAPI;

namespace Galtarix.OmniPageCSDK.Objects
{
    internal static class PageCache
    {
        #region fields

        static List<Page> listPages;

        static int maxPage;

        /// <summary>
        /// Auto-reset, so several Set calls before the thread wakes collapse into one wake-up;
        /// Reduce therefore signals again while the list is still too long.
        /// </summary>
        static AutoResetEvent eventReduce;

        static Thread[] threadsReduce;

        #endregion

        #region methods

        [SecuritySafeCritical]
        static PageCache()
        {
            listPages = new List<Page>();

            maxPage = Environment.ProcessorCount;

            eventReduce = new AutoResetEvent(false);

            threadsReduce = new Thread[1];

            for (int i = 0; i < threadsReduce.Length; i++)
            {
                threadsReduce[i] = new Thread(Reduce);

                threadsReduce[i].IsBackground = true;

                threadsReduce[i].Start();
            }
        }

        [SecuritySafeCritical]
        internal static void Push(Page page)
        {
            Monitor.Enter(listPages);

            try
            {
                // Removing an existing entry first keeps each page listed once and moves it to the
                // newest end.
                int index = listPages.FindIndex(p => p == page);

                if (index >= 0)
                {
                    listPages.RemoveAt(index);
                }

                listPages.Add(page);
            }
            catch
            {
            }
            finally
            {
                // The check and signal sit in finally so they run even if the list update throws.
                // Example: with 4 processors, the fifth distinct page makes Count 5, which is
                // above 4 and wakes Reduce.
                if (listPages.Count > maxPage)
                {
                    eventReduce.Set();
                }

                Monitor.Exit(listPages);
            }
        }

        [SecuritySafeCritical]
        static void Reduce()
        {
            while (true)
            {
                eventReduce.WaitOne();

                Page page = null;

                lock (listPages)
                {
                    if (listPages.Count <= maxPage)
                    {
                        continue;
                    }

                    foreach (Page p in listPages)
                    {
                        // TryEnter skips pages another thread holds instead of blocking while
                        // listPages is locked; the page lock is kept until the save and close
                        // finish, so code that locks the page waits for them.
                        if (Monitor.TryEnter(p))
                        {
                            page = p;

                            try
                            {
                                listPages.Remove(p);

                                if (listPages.Count > maxPage)
                                {
                                    eventReduce.Set();
                                }
                            }
                            catch
                            {
                            }

                            break;
                        }
                    }
                }

                if (page != null)
                {
                    try
                    {
                        Engine.kRecSetSerializationFlag(page.hpage, Engine.PAGE_SFLAGS.SFLAGS_SAVELETTERS, true);
                        Engine.kRecSetSerializationFlag(page.hpage, Engine.PAGE_SFLAGS.SFLAGS_SAVEFRAMES, true);

                        Engine.kRecClosePageFile(page.Settings.settingID, page.hpage);
                        RecAPI.kRecFreeImg(page.hpage); page.hpage = IntPtr.Zero;
                    }
                    catch
                    {
                    }
                    finally
                    {
                        Monitor.Exit(page);
                    }
                }
            }
        }

        [SecuritySafeCritical]
        public static void Unregister(Page page)
        {
            lock (listPages)
            {
                listPages.Remove(page);
            }
        }

        #endregion
    }
}
