// The daily package in the mail stack; its object's name must contain a "P".
public class PackageElement : MailElement
{
	private bool _isActive;

	public void SetUp (MailReaction meth)
	{
		_mailmethod = meth;
	}

	// wired to the package's Button: opens it when it is the front mail
	public void ClickObject ()
	{
		if (_isActive) {
			AchievementsView.Instance.AchievementEvent (AchievementType.PACKAGE_OPENED);
			_mailmethod.Invoke ();
			Destroy (gameObject);
		}
	}

	public void ActivateMail ()
	{
		_isActive = true;
	}

	public void DeactivateMail ()
	{
		_isActive = false;
	}
}
