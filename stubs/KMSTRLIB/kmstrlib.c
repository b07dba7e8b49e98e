/* Stand-in for KMSTRLIB.DLL, the Danish national (KMS) coordinate transformation library.
   Only geo_wgs84 (radians, x = longitude, y = latitude; EPSG:4326) and utmNN_euref89 (metres,
   x = easting; EPSG:258NN) are served, through PROJ. Any other label (s34j, s34s, s34f, s45b:
   System 34/45, which no served package computes) returns an error and leaves the outputs alone. */
#include <proj.h>
#include <stdio.h>
#include <string.h>
#include <math.h>

static PJ *cache; /* last transformation, reused while the labels stay the same */
static char cin[32], cout[32];

/* Maps a label to an EPSG code; 0 if unknown. */
static int epsg(const char *s)
{
    int z, n = 0;
    if (!s) return 0;
    if (!strcmp(s, "geo_wgs84")) return 4326;
    if (sscanf(s, "utm%d_euref89%n", &z, &n) == 1 && n == (int)strlen(s) && z >= 28 && z <= 38)
        return 25800 + z;
    return 0;
}

int KMSTR_InitLibrary(void) { return 0; }

int KMSTR_TerminateLibrary(void)
{
    if (cache) proj_destroy(cache);
    cache = NULL; cin[0] = cout[0] = 0;
    return 0;
}

int KMSTR_Transform(const char *in, const char *out, double x, double y, double z,
                    double *px, double *py, double *pz)
{
    int a = epsg(in), b = epsg(out);
    char sa[16], sb[16];
    PJ_COORD c;
    if (!a || !b) return 1;
    if (!cache || strcmp(in, cin) || strcmp(out, cout)) {
        PJ *p, *q;
        KMSTR_TerminateLibrary();
        snprintf(sa, sizeof sa, "EPSG:%d", a);
        snprintf(sb, sizeof sb, "EPSG:%d", b);
        if (!(p = proj_create_crs_to_crs(NULL, sa, sb, NULL))) return 2;
        q = proj_normalize_for_visualization(NULL, p);
        proj_destroy(p);
        if (!q) return 2;
        cache = q;
        snprintf(cin, sizeof cin, "%s", in);
        snprintf(cout, sizeof cout, "%s", out);
    }
    if (a == 4326) { x = proj_todeg(x); y = proj_todeg(y); }
    c = proj_trans(cache, PJ_FWD, proj_coord(x, y, z, 0));
    if (!isfinite(c.xyz.x) || !isfinite(c.xyz.y)) return 3;
    if (b == 4326) { c.xyz.x = proj_torad(c.xyz.x); c.xyz.y = proj_torad(c.xyz.y); }
    if (px) *px = c.xyz.x;
    if (py) *py = c.xyz.y;
    if (pz) *pz = c.xyz.z;
    return 0;
}
