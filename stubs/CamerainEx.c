/*
 * Stand-in for the network camera driver CamerainEx.dll. It opens for any address and port that
 * are given (it connects to nothing); the picture it takes is netcamera.jpg in the input folder.
 * A close of a handle that it did not open fails.
 */
#include <stdint.h>
#include <stdlib.h>
#include "input.h"

static uintptr_t opened;

uintptr_t CameraOpenEx(const char *ip, int32_t port)
{
    if (ip == NULL || *ip == '\0' || port <= 0 || !stub_exists("netcamera.jpg"))
        return stub_fail(12);
    opened = (uintptr_t)malloc(1);
    return opened;
}

int32_t CameraCloseEx(uintptr_t camera)
{
    if (camera == 0 || camera != opened)
        return stub_fail(1);
    free((void *)camera);
    opened = 0;
    return 1;
}

int32_t CameraPreviewEx(uintptr_t camera, uint32_t parent)
{
    return camera != 0 ? 1 : stub_fail(1);
}

uint32_t CameraReadImageEx(uintptr_t camera, unsigned char *data, uint32_t length)
{
    return stub_copy("netcamera.jpg", data, length, 1);
}
