/*
 * Carries the content to pop and the callback to run when it finishes, both given to the
 * constructor and kept in fields.
 */
using UserProfileResponse = UserProfileGetProfileResponse;
using AvatarInformation = UserProfileData.AvatarInformationData;
using AvatarEquipItem = UserProfileData.EquipItemData;

internal class TutorialHomeContentDelivery{
	
	internal IStandardContent popContent;
	internal ContentFinishedCallback onPopFinished;
	
	internal TutorialHomeContentDelivery(IStandardContent popContent, ContentFinishedCallback onPopFinished){
		this.popContent = popContent;
		this.onPopFinished = onPopFinished;
	}

}
