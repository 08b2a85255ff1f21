/* Stands in for the iOS app's native plugin, with Game Center and the VK iOS SDK behind it: it
 * exports what the bindings import from "__Internal", and the device's sign-in calls
 * (StandIn_SignInGameCenterPlayer, StandIn_SignInVKAccount) that only the example and tests make.
 * Nothing is really signed: the signature is a hash of the player, the salt and the time. */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

typedef void (*GameCenterAuthFailed)(int errorCode, const char *description);
typedef void (*GameCenterAuthSuccess)(const char *url, const uint8_t *signature, int signatureLength,
                                      const uint8_t *salt, int saltLength, uint64_t timeStamp);
typedef void (*VKAuthFailed)(void);
typedef void (*VKAuthSuccess)(const char *data);

static char *playerId, *playerAlias, *vkToken, *vkAppId;

static void set(char **field, const char *value) {
    free(*field);
    *field = value ? strdup(value) : NULL;
}

static uint64_t mix(uint64_t hash, const void *data, size_t length) {
    for (size_t i = 0; i < length; i++) hash = (hash ^ ((const uint8_t *)data)[i]) * 1099511628211ULL;
    return hash;
}

void StandIn_SignInGameCenterPlayer(const char *id, const char *alias) { set(&playerId, id); set(&playerAlias, alias); }

void StandIn_SignInVKAccount(const char *token) { set(&vkToken, token); }

void GameCenter_Auth(GameCenterAuthFailed onFailed, GameCenterAuthSuccess onSuccess) {
    if (!playerId) {
        onFailed(6, "The requested operation could not be completed because no player is signed in.");
        return;
    }
    struct timespec now;
    clock_gettime(CLOCK_REALTIME, &now);
    uint64_t timeStamp = (uint64_t)now.tv_sec * 1000 + now.tv_nsec / 1000000;
    uint8_t salt[8], signature[32];
    uint64_t hash = mix(14695981039346656037ULL ^ (uint64_t)now.tv_nsec, &timeStamp, sizeof timeStamp);
    for (size_t i = 0; i < sizeof salt; i++) salt[i] = (uint8_t)(hash >> (i * 8));
    hash = mix(mix(mix(hash, playerId, strlen(playerId)), salt, sizeof salt), &timeStamp, sizeof timeStamp);
    for (size_t i = 0; i < sizeof signature; i++, hash = mix(hash, &i, sizeof i)) signature[i] = (uint8_t)hash;
    char url[256];
    snprintf(url, sizeof url, "https://gamecenter.stand-in/public-key/%s.cer", playerId);
    onSuccess(url, signature, sizeof signature, salt, sizeof salt, timeStamp);
}

/* The marshaller frees returned strings, so each is a fresh copy. */
char *GameCenterAuth_GetPlayerID(void) { return playerId ? strdup(playerId) : NULL; }

char *GameCenterAuth_GetPlayerAlias(void) { return playerAlias ? strdup(playerAlias) : NULL; }

/* Login needs the app id that VKInit was given. */
void VKInit(const char *appId) { set(&vkAppId, appId); }

/* The device has the VK app when an account is signed in on it. */
int VKAppExists(void) { return vkToken != NULL; }

void VKLogin(VKAuthFailed onFailed, VKAuthSuccess onSuccess) {
    if (vkToken && vkAppId) onSuccess(vkToken); else onFailed();
}
