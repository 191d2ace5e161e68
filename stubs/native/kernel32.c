/*
 * Stand-in for kernel32's GetPrivateProfileString, built as libkernel32.so: a real INI lookup.
 * Section and key names match without regard to case, the value is trimmed, the default is taken
 * when the file, section or key is missing, and at most size-1 characters are copied.
 */
#define _GNU_SOURCE
#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

static char *trim(char *text)
{
    char *end;
    while (isspace((unsigned char)*text))
        text++;
    end = text + strlen(text);
    while (end > text && isspace((unsigned char)end[-1]))
        end--;
    *end = '\0';
    return text;
}

/* Returns the trimmed value of section/key in file as a malloc'd string, or NULL. */
static char *find_value(const char *section, const char *key, const char *file)
{
    FILE *ini = file ? fopen(file, "r") : NULL;
    char *line = NULL, *found = NULL;
    size_t capacity = 0;
    int in_section = 0;

    if (!ini)
        return NULL;
    while (!found && getline(&line, &capacity, ini) != -1) {
        char *text = trim(line);
        char *mark;
        if (*text == '[') {
            mark = strchr(text, ']');
            if (mark) {
                *mark = '\0';
                in_section = strcasecmp(trim(text + 1), section) == 0;
            }
        } else if (in_section && (mark = strchr(text, '=')) != NULL) {
            *mark = '\0';
            if (strcasecmp(trim(text), key) == 0)
                found = strdup(trim(mark + 1));
        }
    }
    free(line);
    fclose(ini);
    return found;
}

int GetPrivateProfileString(const char *section, const char *key, const char *def,
                            char *buffer, int size, const char *file)
{
    char *found = (section && key) ? find_value(section, key, file) : NULL;
    const char *value = found ? found : (def ? def : "");
    int count;

    if (size <= 0)
        count = 0;
    else {
        count = (int)strlen(value);
        if (count > size - 1)
            count = size - 1;
        memcpy(buffer, value, count);
        buffer[count] = '\0';
    }
    free(found);
    return count;
}
