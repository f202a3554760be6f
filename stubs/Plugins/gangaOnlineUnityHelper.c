/* Stand-in for the AiYingYong channel SDK's native helper (libgangaOnlineUnityHelper.so on the device): the functions that TankAiYingYongExternalCaller calls, each writing its name and arguments as one line on the standard output. None calls back: the Java stand-in plays the sign-in, and nothing reports a payment. */
#include <stdio.h>

static const char *text(const char *value)
{
    return value ? value : "";
}

void setLoginListener(void *context, const char *gameObject, const char *listener)
{
    printf("setLoginListener %s %s\n", text(gameObject), text(listener));
    fflush(stdout);
}

void login(void *context, const char *customParams)
{
    printf("login %s\n", text(customParams));
    fflush(stdout);
}

void logout(void *context, const char *customParams)
{
    printf("logout %s\n", text(customParams));
    fflush(stdout);
}

void exit(void *context, const char *gameObject, const char *listener)
{
    printf("exit %s %s\n", text(gameObject), text(listener));
    fflush(stdout);
}

void setRoleData(void *context, const char *roleId, const char *roleName, const char *roleLevel, const char *zoneId, const char *zoneName)
{
    printf("setRoleData %s %s %s %s %s\n", text(roleId), text(roleName), text(roleLevel), text(zoneId), text(zoneName));
    fflush(stdout);
}

void pay(void *context, const char *gameObject, int unitPrice, const char *unitName, int count, const char *callBackInfo, const char *callBackUrl, const char *payResultListener)
{
    printf("pay %s %d %s %d %s %s %s\n", text(gameObject), unitPrice, text(unitName), count, text(callBackInfo), text(callBackUrl), text(payResultListener));
    fflush(stdout);
}
