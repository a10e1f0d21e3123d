/*
 * Stand-in for the certificate reader driver certin.dll. The certificate it sees is cert.txt in
 * the input folder, "key=value" lines: type=ID, FID or GID (the structure CertReadEx fills), and
 * each field under its name in CH_CERTINFO, FID_CERTINFO or GID_CERTINFO (szName=...), as UTF-8;
 * the photo is photo.jpg. Fields are written as the UTF-16 fixed arrays of those structures, and
 * CertOpen takes its strings as UTF-16 too.
 */
#include <iconv.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include "input.h"

struct field { const char *name; int chars; };
static const struct field ch_fields[] = {
    { "szCertificateType", 4 }, { "szCertificateNumber", 20 }, { "szIssuer", 32 },
    { "szBeginTime", 16 }, { "szEndTime", 16 }, { "szName", 32 }, { "szSex", 3 },
    { "szBirthday", 16 }, { "szNationality", 16 }, { "szCountry", 4 }, { "szAddr", 256 },
    { "szNote", 32 }, { NULL, 0 } };
static const struct field fid_fields[] = {
    { "szEnName", 250 }, { "szChName", 250 }, { "szNationality", 250 },
    { "szChNationality", 250 }, { "szSex", 3 }, { "szBirthday", 16 }, { "szAddr", 250 },
    { "szCertificateNumber", 250 }, { "szIssuer", 250 }, { "szBeginTime", 16 },
    { "szEndTime", 16 }, { "szVersion", 250 }, { NULL, 0 } };
static const struct field gid_fields[] = {
    { "szName", 250 }, { "szSex", 3 }, { "szBirthday", 16 }, { "szAddr", 250 },
    { "szCertificateNumber", 250 }, { "szIssuer", 250 }, { "szBeginTime", 16 },
    { "szEndTime", 16 }, { "szPassPortId", 250 }, { "szSignCount", 12 },
    { "sztCardType", 250 }, { NULL, 0 } };
/* Indexed by CERTINFOEX.iType: 0 CH_CERTINFO, 1 FID_CERTINFO, 2 GID_CERTINFO. */
static const char *type_names[] = { "ID", "FID", "GID" };
static const struct field *type_fields[] = { ch_fields, fid_fields, gid_fields };

static char *option;   /* the driver named at the last open, as CertOption reports it */

uintptr_t CertOpen(const uint16_t *connection, const uint16_t *key)
{
    size_t inleft = 0;
    while (connection && connection[inleft / 2])
        inleft += 2;
    size_t outleft = 2 * inleft + 1;
    char *in = (char *)connection, *text = calloc(1, outleft), *out = text;
    iconv_t cd = iconv_open("UTF-8", "UTF-16LE");
    iconv(cd, &in, &inleft, &out, &outleft);
    iconv_close(cd);
    uintptr_t handle = stub_connect(text, "cert.txt", &option, -2);
    free(text);
    return handle;
}

/* Writes the structure: cbSize, then each field NUL-terminated in its UTF-16 array. Returns its
   size, or 0 when it does not fit in cap bytes. */
static uint32_t fill(unsigned char *out, uint32_t cap, const struct field *fields, const char *text)
{
    uint32_t size = 4;
    for (const struct field *f = fields; f->name; f++)
        size += 2 * f->chars;
    size = (size + 3) & ~3u;
    if (size > cap)
        return 0;
    memset(out, 0, size);
    memcpy(out, &size, 4);
    unsigned char *at = out + 4;
    iconv_t cd = iconv_open("UTF-16LE", "UTF-8");
    for (const struct field *f = fields; f->name; at += 2 * f->chars, f++) {
        char *value = stub_value(text, f->name, '\n');
        char *in = value ? value : "", *dst = (char *)at;
        size_t inleft = strlen(in), outleft = 2 * (f->chars - 1);
        iconv(cd, &in, &inleft, &dst, &outleft);
        free(value);
    }
    iconv_close(cd);
    return size;
}

/* The certificate's text and photo, or 0 with the reader's error set. */
static char *read_cert(unsigned char *image, uint32_t *image_size)
{
    size_t len;
    char *text = (char *)stub_read("cert.txt", &len);
    uint32_t size = text ? stub_copy("photo.jpg", NULL, 0, -6) : 0;
    if (size == 0) {
        free(text);
        stub_fail(-6);
        return NULL;
    }
    *image_size = stub_copy("photo.jpg", image, size, -6);
    return text;
}

uint32_t CertRead(uintptr_t handle, unsigned char *info, unsigned char *image, uint32_t *image_size,
                  uint32_t *input, uint32_t *dubiety, char *signature)
{
    char *text = read_cert(image, image_size);
    if (text == NULL)
        return 0;
    uint32_t size = fill(info, 900, ch_fields, text);
    free(text);
    *input = 0;
    *dubiety = 0;
    signature[0] = '\0';
    return size != 0 ? 1 : stub_fail(-10);
}

struct certinfoex { uint32_t cbSize; int32_t iType; unsigned char *pCertInfo; uint32_t cbCertInfo; };

uint32_t CertReadEx(uintptr_t handle, struct certinfoex *info, unsigned char *image, uint32_t *image_size,
                    uint32_t *input, uint32_t *dubiety, char *signature)
{
    char *text = read_cert(image, image_size);
    if (text == NULL)
        return 0;
    char *type = stub_value(text, "type", '\n');
    int t = 0;
    while (t < 3 && !(type && strcmp(type, type_names[t]) == 0))
        t++;
    uint32_t size = t < 3 ? fill(info->pCertInfo, info->cbCertInfo, type_fields[t], text) : 0;
    free(type);
    free(text);
    if (size == 0)
        return stub_fail(-10);
    info->iType = t;
    *input = 0;
    *dubiety = 0;
    signature[0] = '\0';
    return 1;
}

struct imageparam { uint32_t cbSize; char szCertificateType[4]; uint32_t dwInput; uint32_t dwType; };

uint32_t CertReadImage2(uintptr_t handle, unsigned char *data, uint32_t length, struct imageparam *param)
{
    return stub_copy("photo.jpg", data, length, -6);
}

uint32_t CertOption(uint32_t id, char *value, uint32_t max)
{
    return stub_option(option, value, max);
}
