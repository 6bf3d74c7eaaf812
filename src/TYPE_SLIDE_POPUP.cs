// Type of Script_SlidePopUp.SetSlidePopup. The main menu shows it for _IsNewAchieve[1], which
// main.php sets when gifts arrived, so it is the gift slide (8).
public enum TYPE_SLIDE_POPUP
{
	POPUP_NEW_ACHIEVE = 8,
}
