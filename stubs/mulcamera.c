/*
 * Stand-in for the infrared dual-lens camera SDK mulcamera.dll. The camera is there when
 * ir-serials.txt (its serial numbers, one a line) is in the input folder. A capture holds a frame
 * for each picture found there: ir-rgb.bmp (RGB), ir-gray.bmp (grey) and, when a file ir-none
 * exists, a None frame with no data. ReadImage_Alloc_bmp gives the BMP bytes, ReadImage_Alloc
 * and BMP2JPG_Alloc encode 24- or 32-bit BMP as JPG with libjpeg.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <jpeglib.h>
#include "input.h"

struct frame { int16_t type; unsigned char *data; uint32_t size; };
struct frames { struct frame *frame; uint16_t count; };
struct serial { char *number; struct serial *next; };
struct binary { unsigned char *data; size_t size; };

static uint32_t le32(const unsigned char *p)
{
    return p[0] | p[1] << 8 | p[2] << 16 | (uint32_t)p[3] << 24;
}

/* JPG of an uncompressed 24- or 32-bit BMP, malloc'd; NULL for any other data. */
static unsigned char *bmp_to_jpg(const unsigned char *bmp, size_t len, unsigned long *jpg_len)
{
    if (bmp == NULL || len < 54 || bmp[0] != 'B' || bmp[1] != 'M')
        return NULL;
    uint32_t offset = le32(bmp + 10), compression = le32(bmp + 30);
    int32_t width = (int32_t)le32(bmp + 18), height = (int32_t)le32(bmp + 22);
    int bytes = bmp[28] / 8, top_down = height < 0;
    height = top_down ? -height : height;
    size_t stride = ((size_t)width * bytes + 3) / 4 * 4;
    if ((bytes != 3 && bytes != 4) || (compression != 0 && compression != 3) || width <= 0
        || height == 0 || offset + stride * height > len)
        return NULL;
    struct jpeg_compress_struct c;
    struct jpeg_error_mgr err;
    c.err = jpeg_std_error(&err);
    jpeg_create_compress(&c);
    unsigned char *jpg = NULL;
    jpeg_mem_dest(&c, &jpg, jpg_len);
    c.image_width = width;
    c.image_height = height;
    c.input_components = 3;
    c.in_color_space = JCS_RGB;
    jpeg_set_defaults(&c);
    jpeg_set_quality(&c, 90, TRUE);
    jpeg_start_compress(&c, TRUE);
    unsigned char *row = malloc((size_t)width * 3);
    while (c.next_scanline < c.image_height) {
        int y = c.next_scanline;
        const unsigned char *src = bmp + offset + stride * (top_down ? y : height - 1 - y);
        for (int x = 0; x < width; x++) {
            row[3 * x] = src[bytes * x + 2];
            row[3 * x + 1] = src[bytes * x + 1];
            row[3 * x + 2] = src[bytes * x];
        }
        jpeg_write_scanlines(&c, &row, 1);
    }
    jpeg_finish_compress(&c);
    jpeg_destroy_compress(&c);
    free(row);
    return jpg;
}

uintptr_t CameraOpen(void)
{
    return stub_exists("ir-serials.txt") ? (uintptr_t)malloc(1) : stub_fail(9);
}

void CameraClose(uintptr_t camera)
{
    free((void *)camera);
}

int32_t Preview(uintptr_t camera, uint32_t parent)
{
    return camera != 0 ? 0 : 1;
}

uint32_t StopPreview(uintptr_t camera)
{
    return camera != 0;
}

static void add_frame(struct frames *frames, int16_t type, const char *name, int jpg)
{
    size_t len;
    unsigned long jpg_len = 0;
    unsigned char *data = stub_read(name, &len);
    if (data != NULL && jpg) {
        unsigned char *converted = bmp_to_jpg(data, len, &jpg_len);
        free(data);
        data = converted;
        len = jpg_len;
    }
    if (data != NULL)
        frames->frame[frames->count++] = (struct frame){ type, data, (uint32_t)len };
}

static struct frames *capture(uintptr_t camera, int jpg)
{
    if (camera == 0)
        return NULL;
    struct frames *frames = calloc(1, sizeof(struct frames));
    frames->frame = calloc(3, sizeof(struct frame));
    add_frame(frames, 0, "ir-rgb.bmp", jpg);
    add_frame(frames, 1, "ir-gray.bmp", jpg);
    if (stub_exists("ir-none"))
        frames->frame[frames->count++] = (struct frame){ 22, malloc(1), 0 };
    return frames;
}

struct frames *ReadImage_Alloc(uintptr_t camera)
{
    return capture(camera, 1);
}

struct frames *ReadImage_Alloc_bmp(uintptr_t camera)
{
    return capture(camera, 0);
}

void *ReadImage_Free(struct frames *frames)
{
    for (int i = 0; frames != NULL && i < frames->count; i++)
        free(frames->frame[i].data);
    if (frames != NULL)
        free(frames->frame);
    free(frames);
    return NULL;
}

struct serial *GetSerialNumber_Alloc(uintptr_t camera)
{
    size_t len;
    char *text = (char *)stub_read("ir-serials.txt", &len), *save = NULL;
    struct serial *head = NULL, **tail = &head;
    for (char *line = text ? strtok_r(text, "\r\n", &save) : NULL; line; line = strtok_r(NULL, "\r\n", &save)) {
        *tail = calloc(1, sizeof(struct serial));
        (*tail)->number = strdup(line);
        tail = &(*tail)->next;
    }
    free(text);
    return head;
}

struct binary *BMP2JPG_Alloc(const unsigned char *bmp, uint32_t length)
{
    unsigned long jpg_len = 0;
    unsigned char *jpg = bmp_to_jpg(bmp, length, &jpg_len);
    if (jpg == NULL)
        return NULL;
    struct binary *binary = malloc(sizeof(struct binary));
    *binary = (struct binary){ jpg, jpg_len };
    return binary;
}

void *FreeBinaryData(struct binary *binary)
{
    if (binary != NULL)
        free(binary->data);
    free(binary);
    return NULL;
}
