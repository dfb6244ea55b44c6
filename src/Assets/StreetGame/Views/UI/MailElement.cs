/*
 * Base for mail items that holds the MailReaction callback the owner supplies and that the item
 * invokes when opened.
 */
using UnityEngine;
using UnityEngine.UI;
using dranevel.UI;

public class MailElement : VisualElement
{
	public delegate void MailReaction ();

	public MailReaction _mailmethod;
}
