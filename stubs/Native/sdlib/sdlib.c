/* Stand-in for the native sound driver "sdlib" (SoundManager's DllImport; the vendor plugin is not rebuilt):
   a silent driver. It accepts every call, keeps no sound: banks and sounds get fresh ids, a started sound
   has already ended (IsExist 0), volume reads 1. Built by Stubs.csproj with the C compiler into libsdlib.so. */

static int nextBankId = 1;
static int nextSoundId = 1;

int SdSoundSystem_Create(const char *config) { return 0; }
void SdSoundSystem_Release(void) { }
void SdSoundSystem_StartTimerMSEC(int intervalTimeMSec, int priority) { }
void SdSoundSystem_StartTimerVSYNC(int intervalTimeMSec, int priority) { }
int SdSoundSystem_AddData(void *scdBin) { return nextBankId++; }
int SdSoundSystem_RemoveData(int bankID) { return 0; }
int SdSoundSystem_BankCtrl_IsExist(int bankID) { return bankID > 0 && bankID < nextBankId; }
int SdSoundSystem_CreateSound(int bankID, int soundIndex) { return nextSoundId++; }
int SdSoundSystem_SoundCtrl_Start(int soundID, int transTimeMSec) { return 0; }
void SdSoundSystem_SoundCtrl_Stop(int soundID, int transTimeMSec) { }
int SdSoundSystem_SoundCtrl_IsExist(int soundID) { return 0; }
void SdSoundSystem_SoundCtrl_SetPause(int soundID, int pauseOn, int transTimeMSec) { }
int SdSoundSystem_SoundCtrl_IsPaused(int soundID) { return 0; }
void SdSoundSystem_SoundCtrl_SetVolume(int soundID, float volume, int transTimeMSec) { }
float SdSoundSystem_SoundCtrl_GetVolume(int soundID) { return 1.0f; }
void SdSoundSystem_SoundCtrl_SetPitch(int soundID, float pitch, int transTimeMSec) { }
void SdSoundSystem_SoundCtrl_SetPanning(int soundID, float panning, int transTimeMSec) { }
void SdSoundSystem_Suspend(void) { }
void SdSoundSystem_Resume(void) { }
