/* Stand-in for the game's native sound driver plug-in "sdlib" (SdSoundSystem, not rebuilt): a device is not
   rebuilt, so it plays nothing. It keeps what the game's SoundManager asks of it: the sound banks added, the
   sounds made from them, and each sound's started / paused / volume state, so that its queries answer truly. */
#include <string.h>

#define MAX_BANKS 256
#define MAX_SOUNDS 1024

static int created;
static int banks[MAX_BANKS];
static struct { int used, bank, started, paused; float volume; } sounds[MAX_SOUNDS];

int SdSoundSystem_Create(const char *config) { (void)config; created = 1; memset(banks, 0, sizeof banks); memset(sounds, 0, sizeof sounds); return 0; }
void SdSoundSystem_Release(void) { created = 0; }
void SdSoundSystem_StartTimerMSEC(int intervalTimeMSec, int priority) { (void)intervalTimeMSec; (void)priority; }
void SdSoundSystem_StartTimerVSYNC(int intervalTimeMSec, int priority) { (void)intervalTimeMSec; (void)priority; }
void SdSoundSystem_Suspend(void) { }
void SdSoundSystem_Resume(void) { }

int SdSoundSystem_AddData(void *scdBin)
{
	if (!created || scdBin == 0) return -1;
	for (int i = 0; i < MAX_BANKS; i++) if (!banks[i]) { banks[i] = 1; return i; }
	return -1;
}
int SdSoundSystem_RemoveData(int bankID)
{
	if (bankID < 0 || bankID >= MAX_BANKS || !banks[bankID]) return -1;
	banks[bankID] = 0;
	for (int i = 0; i < MAX_SOUNDS; i++) if (sounds[i].used && sounds[i].bank == bankID) sounds[i].used = 0;
	return 0;
}
int SdSoundSystem_BankCtrl_IsExist(int bankID) { return bankID >= 0 && bankID < MAX_BANKS && banks[bankID]; }

static int valid(int id) { return id >= 0 && id < MAX_SOUNDS && sounds[id].used; }
int SdSoundSystem_CreateSound(int bankID, int soundIndex)
{
	(void)soundIndex;
	if (!SdSoundSystem_BankCtrl_IsExist(bankID)) return -1;
	for (int i = 0; i < MAX_SOUNDS; i++)
		if (!sounds[i].used) { sounds[i].used = 1; sounds[i].bank = bankID; sounds[i].started = 0; sounds[i].paused = 0; sounds[i].volume = 1.0f; return i; }
	return -1;
}
int SdSoundSystem_SoundCtrl_Start(int soundID, int transTimeMSec) { (void)transTimeMSec; if (!valid(soundID)) return -1; sounds[soundID].started = 1; return 0; }
void SdSoundSystem_SoundCtrl_Stop(int soundID, int transTimeMSec) { (void)transTimeMSec; if (valid(soundID)) sounds[soundID].used = 0; }
int SdSoundSystem_SoundCtrl_IsExist(int soundID) { return valid(soundID); }
void SdSoundSystem_SoundCtrl_SetPause(int soundID, int pauseOn, int transTimeMSec) { (void)transTimeMSec; if (valid(soundID)) sounds[soundID].paused = pauseOn != 0; }
int SdSoundSystem_SoundCtrl_IsPaused(int soundID) { return valid(soundID) && sounds[soundID].paused; }
void SdSoundSystem_SoundCtrl_SetVolume(int soundID, float volume, int transTimeMSec) { (void)transTimeMSec; if (valid(soundID)) sounds[soundID].volume = volume; }
float SdSoundSystem_SoundCtrl_GetVolume(int soundID) { return valid(soundID) ? sounds[soundID].volume : 0.0f; }
void SdSoundSystem_SoundCtrl_SetPitch(int soundID, float pitch, int transTimeMSec) { (void)soundID; (void)pitch; (void)transTimeMSec; }
void SdSoundSystem_SoundCtrl_SetPanning(int soundID, float panning, int transTimeMSec) { (void)soundID; (void)panning; (void)transTimeMSec; }
