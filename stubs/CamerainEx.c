/*
 * Stand-in for the network camera driver CamerainEx.dll. It opens for any address and port that
 * are given (it connects to nothing); the picture it takes is netcamera.jpg in the input folder.
 */
#include <stdint.h>
#include <stdlib.h>
#include "input.h"

uintptr_t CameraOpenEx(const char *ip, int32_t port)
{
    if (ip == NULL || *ip == '\0' || port <= 0 || !stub_exists("netcamera.jpg"))
        return stub_fail(12);
    return (uintptr_t)malloc(1);
}

int32_t CameraCloseEx(uintptr_t camera)
{
    free((void *)camera);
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
