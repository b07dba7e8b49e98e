/*
 * Calls each GDBox web-service operation against a running service with the g4m/demo account and
 * the Damage theme. One fact chains the operations on a single new feature: it saves, updates,
 * attaches an image, reads the feature back by date and time span, then deletes it. The other two
 * facts check the event-based async call and a refused password.
 */
using System;
using System.Threading;
using System.Web.Services.Protocols;
using MSGIS4Mobile.geodropbox;
using Xunit;

namespace Tests
{
    public class GDBoxTests
    {
        /// <summary>
        /// User, password and theme are the same in every call; the Damage theme is expected to
        /// exist and to have a DEPTH field.
        /// </summary>
        const string U = "g4m/demo", P = "demo", T = "Damage";
        const string Gml = "<Damage><Point xmlns=\"http://www.opengis.net/gml\"><pos>55.5 12.25</pos></Point><NAME>{0}</NAME></Damage>";

        public GDBoxTests()
        {
            // Env.Init runs Env's static constructor, which loads the GDBox service address from
            // Tests.dll.config before any GDBox is made.
            Env.Init();
        }

        [Fact]
        public void EachOperationAgainstTheService()
        {
            GDBox ws = new GDBox();
            Assert.Contains("Damage", ws.ListThemes(U, P).Split(';'));
            Assert.Contains("name=\"DEPTH\"", ws.DescribeTheme(U, P, T));

            DateTime start = ws.GetMaxTimeStampInTheme(U, P, T);
            // The pause of more than a second makes the new feature's edit time later than start,
            // so the span beginning at start.AddSeconds(1) in the later checks still finds it.
            Thread.Sleep(1100);
            Guid id = ws.SaveOrUpdateFeature(U, P, T, "GML", 4326, string.Format(Gml, "gdboxtest"), Guid.Empty);
            Assert.NotEqual(Guid.Empty, id);
            // Passing the id returned by the first save makes this call an update: the same id
            // comes back instead of a new one.
            Assert.Equal(id, ws.SaveOrUpdateFeature(U, P, T, "GML", 4326, string.Format(Gml, "gdboxtest2"), id));
            Assert.True(ws.UpdateAttributes(U, P, T, "<Damage><DEPTH>2.5</DEPTH></Damage>", id));
            Assert.True(ws.SaveOrUpdateImage(U, P, T, id, new byte[] { 1, 2, 3 }));
            Assert.Equal(new byte[] { 1, 2, 3 }, ws.GetImage(U, P, T, id));

            string gml = ws.GetFeaturesSinceDate(U, P, T, "GML", 4326, 0, 0, 0, 0, start);
            Assert.Contains(id.ToString(), gml);
            Assert.Contains("gdboxtest2", gml);
            Assert.Contains("<DEPTH>2.5</DEPTH>", gml);
            Assert.Contains(id.ToString(), ws.GetFeaturesSinceDateString(U, P, T, "GML", 4326, 0, 0, 0, 0, start.ToString("s")));
            Assert.Contains(id.ToString(), ws.GetFeaturesSinceDateStringMaxRec(U, P, T, "GML", 4326, 0, 0, 0, 0, start.ToString("s"), 1));

            DateTime max = ws.GetMaxTimeStampInTheme(U, P, T);
            Assert.True(max > start);
            Assert.True(ws.GetMinTimeStampInTheme(U, P, T) <= max);
            // Counting from one second after start leaves out anything stamped at start itself, so
            // exactly this test's feature is expected in the span.
            Assert.Equal(1, ws.GetNumberOfFeaturesInTimeSpan(U, P, T, start.AddSeconds(1), max));
            Assert.Equal(id.ToString(), ws.GetGUIDListInTimeSpan(U, P, T, start.AddSeconds(1), max).Trim(';'));

            Assert.True(ws.DeleteFeature(U, P, T, id));
            // A second delete of the same id returns false.
            Assert.False(ws.DeleteFeature(U, P, T, id));
            Assert.Contains(id.ToString(), ws.GetDeletedFeaturesSinceDate(U, P, T, start));
            // After deletion the feature is listed only by GetDeletedFeaturesSinceDate, no longer
            // by GetFeaturesSinceDate.
            Assert.DoesNotContain(id.ToString(), ws.GetFeaturesSinceDate(U, P, T, "GML", 4326, 0, 0, 0, 0, start));
        }

        [Fact]
        public void AsyncCallRaisesCompleted()
        {
            GDBox ws = new GDBox();
            ManualResetEvent done = new ManualResetEvent(false);
            ListThemesCompletedEventArgs args = null;
            ws.ListThemesCompleted += (s, e) => { args = e; done.Set(); };
            ws.ListThemesAsync(U, P, "state");
            // The Completed handler sets the event, and the test allows up to 20 seconds for it.
            // The "state" object passed to the call comes back as UserState.
            Assert.True(done.WaitOne(20000));
            Assert.Null(args.Error);
            Assert.Equal("state", args.UserState);
            Assert.Contains("Damage", args.Result);
        }

        [Fact]
        public void WrongPasswordIsRefused()
        {
            GDBox ws = new GDBox();
            // A wrong password is reported as a SoapException, not as an empty result.
            Assert.Throws<SoapException>(() => ws.ListThemes(U, "wrong"));
        }
    }
}
