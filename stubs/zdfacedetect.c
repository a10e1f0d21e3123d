/*
 * Stand-in for the face detection library zdfacedetect.dll, whose entry points are exported by
 * ordinal: the Makefile renames fd_close to #1, fd_open to #2, fd_pause_detect to #3 and
 * fd_start_detect to #6. The camera sees a face when face.jpg is in the input folder: while
 * detection runs, a thread saves that picture to the given path and hands it to the callback,
 * fps times a second.
 */
#include <pthread.h>
#include <stdatomic.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>
#include "input.h"

enum { FD_OK, FD_ERROR_UNKNOWN, FD_ERROR_NO_CAMERA, FD_ERROR_OPEN_CAMERA, FD_ERROR_INVALID_HANDLE,
       FD_ERROR_OPEN_THREAD };

typedef int32_t (*imagedataproc)(void *detector, int32_t length, unsigned char *data);

struct detector {
    int fps;
    pthread_t thread;
    int running;
    atomic_int stop;
    imagedataproc proc;
    char *path;
};

static void *detect(void *arg)
{
    struct detector *d = arg;
    while (!atomic_load(&d->stop)) {
        size_t len;
        unsigned char *face = stub_read("face.jpg", &len);
        FILE *f = face && d->path && *d->path ? fopen(d->path, "wb") : NULL;
        if (f != NULL) {
            fwrite(face, 1, len, f);
            fclose(f);
        }
        if (face != NULL && d->proc != NULL)
            d->proc(d, (int32_t)len, face);
        free(face);
        usleep(1000000 / (d->fps > 0 ? d->fps : 1));
    }
    return NULL;
}

int32_t fd_pause_detect(struct detector *d)
{
    if (d == NULL)
        return FD_ERROR_INVALID_HANDLE;
    if (d->running) {
        atomic_store(&d->stop, 1);
        pthread_join(d->thread, NULL);
        d->running = 0;
    }
    return FD_OK;
}

int32_t fd_open(struct detector **handle, void *form, int32_t fps, int32_t left, int32_t top,
                int32_t right, int32_t bottom)
{
    if (!stub_exists("face.jpg"))
        return FD_ERROR_NO_CAMERA;
    *handle = calloc(1, sizeof(struct detector));
    (*handle)->fps = fps;
    return FD_OK;
}

int32_t fd_close(struct detector *d)
{
    if (d == NULL)
        return FD_ERROR_INVALID_HANDLE;
    fd_pause_detect(d);
    free(d->path);
    free(d);
    return FD_OK;
}

int32_t fd_start_detect(struct detector *d, int32_t width, int32_t height, const char *path,
                        imagedataproc proc)
{
    if (d == NULL)
        return FD_ERROR_INVALID_HANDLE;
    fd_pause_detect(d);
    free(d->path);
    d->path = path ? strdup(path) : NULL;
    d->proc = proc;
    atomic_store(&d->stop, 0);
    if (pthread_create(&d->thread, NULL, detect, d) != 0)
        return FD_ERROR_OPEN_THREAD;
    d->running = 1;
    return FD_OK;
}
