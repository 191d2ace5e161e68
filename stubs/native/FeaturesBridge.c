/*
 * Stand-in for the host program's FeaturesBridge.DLL, built as FeaturesBridge.DLL.so. The host is
 * not here: its values come from environment variables, and a command is written to standard
 * output. A string returned to .NET is malloc'd, as the marshaller frees it.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

static char *env_copy(const char *name)
{
    const char *value = getenv(name);
    return strdup(value ? value : "");
}

char *GetQBDataFolder(void)
{
    return env_copy("QB_DATA_FOLDER");
}

int GetQBMajorVersion(void)
{
    const char *value = getenv("QB_MAJOR_VERSION");
    return value ? atoi(value) : 0;
}

char *GetReleaseString(void)
{
    return env_copy("QB_RELEASE");
}

char *GetActiveSku(void)
{
    return env_copy("QB_SKU");
}

int StartWorksExecuteQBCommand(const char *cmd)
{
    printf("%s\n", cmd);
    fflush(stdout);
    return 1;
}

/* The host has no main window here. */
void *GetQBMainWindow(void)
{
    return NULL;
}
