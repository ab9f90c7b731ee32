/*
 * Stands in for the native SDiD reader library (sdid121XNative) behind 008_SDiD121X: the FDX_ and
 * HDX_ entry points that HDC reaches. A tag is a line in the tag file that the environment
 * variable HDC_TAGS names: "982000123456789" (3-digit country code, then the 12-digit national
 * code) is an FDX-B tag, "HDX 982000123456789" an HDX tag. IsTagAvailable takes a waiting line of
 * its own kind out of the file and returns 0 (ERR.NONE), else its TAG_NOT_FOUND code; the GetLast
 * calls report the tag taken last. Built by 005_HDC/HDC.csproj into libsdid121XNative.so.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define FDX_TAG_NOT_FOUND 319999
#define HDX_TAG_NOT_FOUND 329999

static int country;
static unsigned long long nic;

/* Takes the file's first line if it is of the kind asked for; returns 1 when a tag was taken. */
static int take(int hdx)
{
    const char *path = getenv("HDC_TAGS");
    FILE *f = path ? fopen(path, "rb") : NULL;
    char buf[65536], *end;
    size_t n;
    int taken;
    if (!f)
        return 0;
    n = fread(buf, 1, sizeof buf - 1, f);
    fclose(f);
    buf[n] = 0;
    if (n == 0 || (strncmp(buf, "HDX ", 4) == 0) != hdx)
        return 0;
    end = strchr(buf, '\n');
    end = end ? end + 1 : buf + n;
    taken = sscanf(buf + (hdx ? 4 : 0), "%3d%12llu", &country, &nic) == 2;
    f = fopen(path, "wb");
    if (f)
    {
        fwrite(end, 1, buf + n - end, f);
        fclose(f);
    }
    return taken;
}

static int last_nic(unsigned char *out)
{
    int i;
    for (i = 0; i < 5; i++)
        out[i] = (unsigned char)(nic >> (8 * (4 - i)));
    return 0;
}

static int zero(int *value)
{
    *value = 0;
    return 0;
}

#define FAMILY(P, NOT_FOUND, HDX) \
    int P##_IsTagAvailable_02(unsigned char *uid) { return take(HDX) ? 0 : NOT_FOUND; } \
    int P##_GetLastCountryCode_01(int *code) { *code = country; return 0; } \
    int P##_GetLastNIC_01(unsigned char *out) { return last_nic(out); } \
    int P##_GetLastAppFlag_01(int *flag) { return zero(flag); } \
    int P##_GetLastDataFlag_01(int *flag) { return zero(flag); } \
    int P##_GetLastRetagCount_01(int *count) { return zero(count); } \
    int P##_GetLastUserInfo_01(int *info) { return zero(info); } \
    int P##_GetLastTrailer_01(unsigned char *trailer) { memset(trailer, 0, 3); return 0; }

FAMILY(FDX, FDX_TAG_NOT_FOUND, 0)
FAMILY(HDX, HDX_TAG_NOT_FOUND, 1)
