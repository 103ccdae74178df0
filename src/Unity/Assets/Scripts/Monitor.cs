/*
 * Shows a scanned package's shipping documents in on-screen fields. SetVars fills the number,
 * date, country and delivery-type sprite from the target's data, clearing all fields first.
 */
using UnityEngine;
using UnityEngine.UI;

public class Monitor : MonoBehaviour
{

	//Основные текста монитора
	public Text TextNumber;
	public Text TextDate;
	public Text TextCountry;
	public SpriteRenderer TextTypeDelivery;
	public Text TextPhone;

	//Очищать сразу после запуска
	public bool ClearAtStart = false;

	// Use this for initialization
	void Start()
	{
		if (ClearAtStart)
			ClearAllTexts();
	}

	//Установить переменные
	internal void SetVars(CreateNFillText target)
	{
		// A target without Data leaves the previous contents on screen.
		if (target.Data != null)
		{
			//Заполняем коробку
			FillBox(target.Data.Documents);
		}
	}

	//Инициализация данных
	private void FillBox(PropertyPackage.PackageShippingDocuments documents)
	{
		ClearAllTexts();

		TextNumber.text = documents.Number.Number;
		TextDate.text = documents.DateDelivery.Date;
		TextCountry.text = documents.Country.Country;
		TextTypeDelivery.sprite = documents.TypeDelivery.TypeDelivery;
		// The phone number is shown only when the documents mark the phone as active; otherwise
		// the field stays empty from the clearing.
		if(documents.Phone.Active)
			TextPhone.text = documents.Phone.Number;
	}

	private void ClearAllTexts()
	{
		//Очищаем все
		TextNumber.text = string.Empty;
		TextDate.text = string.Empty;
		TextCountry.text = string.Empty;
		TextTypeDelivery.sprite = null;
		TextPhone.text = string.Empty;
	}
}
