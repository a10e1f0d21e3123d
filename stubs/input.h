/*
 * Stand-in support, not a vendor library: what every driver stand-in in stubs/ shares. What a
 * device would see comes from files in the folder that the environment variable DEVICE_INPUT_DIR
 * names; a failure sets the code that the kernel32 stand-in's GetLastError returns.
 */
#ifndef STUB_INPUT_H
#define STUB_INPUT_H
#include <stddef.h>
#include <stdint.h>

void SetLastError(int code);

/* Path of an input file, malloc'd; NULL when DEVICE_INPUT_DIR is not set. */
char *stub_path(const char *name);
/* Whole input file, malloc'd with a closing NUL not counted in *len; NULL when it is missing. */
unsigned char *stub_read(const char *name, size_t *len);
int stub_exists(const char *name);
/* Value of "key=value" in text, items ending at sep or a line end; malloc'd, NULL when absent. */
char *stub_value(const char *text, const char *key, char sep);
/* The DriverName of a connection string, malloc'd; NULL when it is absent or empty. */
char *stub_driver(const char *connection);
/* Opens a reader: the connection string must name a driver and the input file must exist; the
   driver replaces *option. Returns a new handle, or 0 with err set. */
uintptr_t stub_connect(const char *connection, const char *input, char **option, int err);
/* Writes the option into value as the readers' *Option calls do; returns its length, or 0. */
uint32_t stub_option(const char *option, char *value, uint32_t max);
/* Copies an input file into buf: with len 0 only its size is asked. Returns the size, or 0 with
   err set through SetLastError when the file is missing or buf is too small. */
unsigned stub_copy(const char *name, unsigned char *buf, unsigned len, int err);
/* Sets err through SetLastError and returns 0. */
int stub_fail(int err);

#endif
