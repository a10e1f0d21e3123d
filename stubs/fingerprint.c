/*
 * Stand-in for the fingerprint scanner driver fingerprint.dll. The finger on the scanner is
 * finger.bmp in the input folder, handed out as its image bytes. A template is 512 bytes: the
 * mean of each of 512 equal runs of the image bytes; a merge is the mean of two templates. Errors
 * are told by ZAZErr2Str.
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include "input.h"

#define TEMPLATE 512

struct finger { size_t image_size; };
static int error;
static const char *messages[] = { "", "打开指纹设备失败", "没有指纹图像",
                                  "缓冲区太小", "指纹模版大小错误" };

static int fail(int code)
{
    error = code;
    return 0;
}

uintptr_t ZAZOpen(const char *driver)
{
    if (driver == NULL || *driver == '\0' || !stub_exists("finger.bmp"))
        return fail(1);
    return (uintptr_t)calloc(1, sizeof(struct finger));
}

int32_t ZAZClose(uintptr_t handle)
{
    free((struct finger *)handle);
    return 1;
}

int32_t ZAZDetectFinger(uintptr_t handle, void *window, int32_t message)
{
    return stub_exists("finger.bmp") ? 1 : fail(2);
}

int32_t ZAZReadImage(uintptr_t handle, unsigned char *image, int32_t *size)
{
    struct finger *finger = (struct finger *)handle;
    size_t len;
    unsigned char *data = stub_read("finger.bmp", &len);
    int ok = data != NULL && (image == NULL || *size >= (int32_t)len);
    if (ok && image != NULL)
        memcpy(image, data, len);
    free(data);
    if (!ok)
        return fail(data == NULL ? 2 : 3);
    finger->image_size = len;
    *size = (int32_t)len;
    return 1;
}

int32_t ZAZGetCharacterCode(uintptr_t handle, const unsigned char *image, unsigned char *templet)
{
    size_t size = ((struct finger *)handle)->image_size;
    if (size < TEMPLATE)
        return fail(2);
    for (size_t i = 0; i < TEMPLATE; i++) {
        size_t from = i * size / TEMPLATE, to = (i + 1) * size / TEMPLATE, sum = 0;
        for (size_t j = from; j < to; j++)
            sum += image[j];
        templet[i] = (unsigned char)(sum / (to - from));
    }
    return 1;
}

int32_t ZAZMergeTemplate(uintptr_t handle, const unsigned char *a, int32_t a_size,
                         const unsigned char *b, int32_t b_size, unsigned char *merged, int32_t *size)
{
    if (a_size != TEMPLATE || b_size != TEMPLATE)
        return fail(4);
    if (*size < TEMPLATE)
        return fail(3);
    for (int i = 0; i < TEMPLATE; i++)
        merged[i] = (unsigned char)((a[i] + b[i]) / 2);
    *size = TEMPLATE;
    return 1;
}

/* Writes the text of the last error into the caller's buffer. */
int32_t ZAZErr2Str(char *message)
{
    strcpy(message, messages[error]);
    return error;
}
