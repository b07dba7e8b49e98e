// Stand-in for GDAL's C# binding (OSGeo.GDAL / OSGeo.OGR / OSGeo.OSR), holding only the members the
// add-in calls. Each hands on to Debian's libgdal (libgdal.so.32, apt libgdal32)
// by P/Invoke. Axis order is traditional (x = longitude/easting, y = latitude/northing); errors throw
// ApplicationException, as the binding's do.
using System;
using System.Runtime.InteropServices;

namespace OSGeo
{
    internal static class Native
    {
        const string L = "libgdal.so.32";
        [DllImport(L)] internal static extern void CPLSetConfigOption(string key, string value);
        [DllImport(L)] internal static extern IntPtr CPLGetLastErrorMsg();
        [DllImport(L)] internal static extern void OGRRegisterAll();
        [DllImport(L)] internal static extern int OGR_G_CreateFromWkt(ref IntPtr wkt, IntPtr srs, out IntPtr geom);
        [DllImport(L)] internal static extern void OGR_G_AssignSpatialReference(IntPtr geom, IntPtr srs);
        [DllImport(L)] internal static extern void OGR_G_DestroyGeometry(IntPtr geom);
        [DllImport(L)] internal static extern IntPtr OSRNewSpatialReference(string wkt);
        [DllImport(L)] internal static extern void OSRRelease(IntPtr srs);
        [DllImport(L)] internal static extern void OSRSetAxisMappingStrategy(IntPtr srs, int strategy);
        [DllImport(L)] internal static extern int OSRSetUTM(IntPtr srs, int zone, int north);
        [DllImport(L)] internal static extern int OSRSetWellKnownGeogCS(IntPtr srs, string name);
        [DllImport(L)] internal static extern IntPtr OSRGetAttrValue(IntPtr srs, string key, int child);
        [DllImport(L)] internal static extern IntPtr OCTNewCoordinateTransformation(IntPtr src, IntPtr dst);
        [DllImport(L)] internal static extern void OCTDestroyCoordinateTransformation(IntPtr ct);
        [DllImport(L)] internal static extern int OCTTransform(IntPtr ct, int n, ref double x, ref double y, ref double z);

        internal static ApplicationException Error(string what) =>
            new ApplicationException(what + " failed: " + Marshal.PtrToStringAnsi(CPLGetLastErrorMsg()));
        internal static void Check(int ogrErr, string what) { if (ogrErr != 0) throw Error(what + " (OGRErr " + ogrErr + ")"); }
    }
}

namespace OSGeo.GDAL
{
    public static class Gdal
    {
        public static void SetConfigOption(string key, string value) => Native.CPLSetConfigOption(key, value);
    }
}

namespace OSGeo.OGR
{
    public static class Ogr
    {
        public static void RegisterAll() => Native.OGRRegisterAll();
    }

    public class Geometry
    {
        readonly IntPtr h;
        OSR.SpatialReference srs; // keeps the assigned system alive as long as the geometry
        Geometry(IntPtr handle) { h = handle; }
        ~Geometry() { if (h != IntPtr.Zero) Native.OGR_G_DestroyGeometry(h); }

        public static Geometry CreateFromWkt(string wkt)
        {
            IntPtr s = Marshal.StringToHGlobalAnsi(wkt), p = s, g;
            try { Native.Check(Native.OGR_G_CreateFromWkt(ref p, IntPtr.Zero, out g), "OGR_G_CreateFromWkt(" + wkt + ")"); }
            finally { Marshal.FreeHGlobal(s); }
            if (g == IntPtr.Zero) throw Native.Error("OGR_G_CreateFromWkt(" + wkt + ")");
            return new Geometry(g);
        }

        public void AssignSpatialReference(OSR.SpatialReference reference)
        {
            Native.OGR_G_AssignSpatialReference(h, reference == null ? IntPtr.Zero : reference.Handle);
            srs = reference;
        }
    }
}

namespace OSGeo.OSR
{
    public class SpatialReference
    {
        internal readonly IntPtr Handle;

        // The add-in passes single-quoted WKT; GDAL 3.6 only reads double quotes.
        public SpatialReference(string wkt)
        {
            Handle = Native.OSRNewSpatialReference(string.IsNullOrEmpty(wkt) ? null : wkt.Replace('\'', '"'));
            if (Handle == IntPtr.Zero) throw Native.Error("OSRNewSpatialReference");
            // Unlike the real binding, which leaves GDAL 3's default authority-compliant axis
            // order (latitude first for geographic systems such as EPSG:4326), this stub sets
            // traditional longitude/latitude order on every reference it makes, and SetUTM sets it
            // again.
            Native.OSRSetAxisMappingStrategy(Handle, 0); // OAMS_TRADITIONAL_GIS_ORDER
        }
        ~SpatialReference() { if (Handle != IntPtr.Zero) Native.OSRRelease(Handle); }

        // A UTM system made on an empty reference gets the WGS84 geographic base so it can transform.
        public int SetUTM(int zone, int north)
        {
            Native.Check(Native.OSRSetUTM(Handle, zone, north), "OSRSetUTM");
            if (Native.OSRGetAttrValue(Handle, "GEOGCS", 0) == IntPtr.Zero)
                Native.Check(Native.OSRSetWellKnownGeogCS(Handle, "WGS84"), "OSRSetWellKnownGeogCS");
            Native.OSRSetAxisMappingStrategy(Handle, 0);
            return 0;
        }
    }

    public class CoordinateTransformation
    {
        readonly IntPtr h;

        public CoordinateTransformation(SpatialReference src, SpatialReference dst)
        {
            h = Native.OCTNewCoordinateTransformation(src.Handle, dst.Handle);
            if (h == IntPtr.Zero) throw Native.Error("OCTNewCoordinateTransformation");
        }
        ~CoordinateTransformation() { if (h != IntPtr.Zero) Native.OCTDestroyCoordinateTransformation(h); }

        // Transforms inout (x, y[, z]) in place.
        public void TransformPoint(double[] inout)
        {
            double x = inout[0], y = inout[1], z = inout.Length > 2 ? inout[2] : 0;
            if (Native.OCTTransform(h, 1, ref x, ref y, ref z) == 0) throw Native.Error("OCTTransform");
            inout[0] = x; inout[1] = y;
            if (inout.Length > 2) inout[2] = z;
        }
    }
}
