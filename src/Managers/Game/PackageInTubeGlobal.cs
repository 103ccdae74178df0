/*
 * Scores parcels thrown into the tubes. Each entry becomes a Queue record in LevelSettings.Queue
 * that holds the parcel data and the player's verdict, where the accept tube means "no error", and
 * the parcel is hidden. Objects without parcel data are reset if they belong to a registered
 * instrument and otherwise deleted. After every entry, each record whose whole shipment group is
 * queued gets its error text computed. Each evaluated record is then compared with the player's
 * verdict, counted as correct or as a mistake that uses up a free ticket or costs money, and
 * removed together with its parcel.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

public class PackageInTubeGlobal : MonoBehaviour {

	/// <summary>
	/// One queued parcel. wasCalculatedErrors marks that TextError and PackageWithoutError are
	/// final, and only then can the record be scored.
	/// </summary>
	public class Queue {
		public CreateNFillText PackageData;
		public bool PlayerPackageWithoutError;
		public bool PackageWithoutError;
		public bool wasCalculatedErrors;
		public string TextError;
		public bool itsAcceptTube;

		/// <summary>
		/// Parcel data is looked up on the object, then its children, then its parents, since the
		/// collider that hit the tube may sit at any level of the parcel.
		/// </summary>
		public Queue(GameObject gameObject, bool _itsAcceptTube) {
			PackageData = gameObject.GetComponent<CreateNFillText>();
			if (PackageData == null)
				PackageData = gameObject.GetComponentInChildren<CreateNFillText>();
			if (PackageData == null)
				PackageData = gameObject.GetComponentInParent<CreateNFillText>();

			itsAcceptTube = _itsAcceptTube;

			// Dropping into the accept tube is the player saying the parcel is fine. The
			// weight-sticker rule in TextDataError can flip this later.
			PlayerPackageWithoutError = _itsAcceptTube;
		}
	}


	public GameObject CanvasErrorTexts;


	private void Start() {
		CanvasErrorTexts = GameObject.Find("CanvasErrorTexts");
	}

	internal static void AddInQueue(GameObject gameObject, bool itsAcceptTube, Vector3 tubePosition) {
		AddInQueueGO(gameObject, itsAcceptTube, tubePosition);
		TryToAcceptGOInQueue();
	}

	private static void TryToAcceptGOInQueue() {
		// First pass. A grouped parcel stays pending until every member of its group is queued, so
		// all members are evaluated in the same call.
		foreach (Queue item in LevelSettings.Queue) {
			if (item.PackageData == null) Debug.LogError("КОРОБКА УДАЛИЛАСЬ!");

			if (item.wasCalculatedErrors)
				continue;

			if (AllPackageFromGroupInQueue(item.PackageData)) {
				item.TextError = ItWithoutError(item.PackageData, item.itsAcceptTube, item);
				item.PackageWithoutError = item.TextError == string.Empty ? true : false;
				item.wasCalculatedErrors = true;
			}
		}

		// Second pass. Finished records are collected and deleted afterwards, so
		// LevelSettings.Queue is not changed while it is being enumerated.
		var deleteQueit = new System.Collections.Generic.List<Queue>();

		foreach (Queue item in LevelSettings.Queue) {
			if (!item.wasCalculatedErrors)
				continue;

			// A match means the player judged correctly. A correct rejection of a faulty parcel is
			// also counted as a processed error parcel.
			if (item.PackageWithoutError == item.PlayerPackageWithoutError) {
				LevelSettings.CountAcceptPackage++;
				Achiement.addToTimerParcels();

				if (!item.PackageWithoutError)
					GameSettings.Player.additionalData.CountProcessedErrorPackages++;
			}
			else {
				// While tickets remain, a mistake is free. With 2 tickets the notice reads
				// "without penalty - 1" and the count drops to 1. At 0 tickets the mistake is
				// counted and the notice shows the fine.
				if (LevelSettings.TicketsToCanError <= 0)
					LevelSettings.CountErrorPackage++;

				AddTextErrorInCanvas(item.PackageData, item.TextError, LevelSettings.TicketsToCanError);

				if (LevelSettings.TicketsToCanError > 0)
					LevelSettings.TicketsToCanError--;
			}
			deleteQueit.Add(item);
		}

		foreach (Queue item in deleteQueit) {
			PoolObject.Delete(item.PackageData.gameObject, 0);
			LevelSettings.Queue.Remove(item);
			GameSettings.Player.additionalData.CountProcessedPackages++;
		}
	}

	/// <summary>
	/// An empty error text means the player rejected a parcel that had no problem, and the notice
	/// says so.
	/// </summary>
	private static void AddTextErrorInCanvas(CreateNFillText packageData, string textError, int LeftTickets) {
		string text = textError;

		if (text == string.Empty)
			text = LanguageScript.GetTextByLanguage("The parcel had no problems");

		if (LeftTickets > 0)
			text += " (" + LanguageScript.GetTextByLanguage("without penalty") + " - " + (LeftTickets - 1).ToString() + ")";
		else
			text += " (-" + DifficultySettings.GetPriceForErrorPackage() + "$)";

		LevelSettings.Notifications.Add(text);
	}

	/// <summary>
	/// For a parcel in an active group, the first member found with any error fails the whole
	/// parcel, and that member's reason is wrapped in a group message. Otherwise the parcel's own
	/// data decides.
	/// </summary>
	private static string ItWithoutError(CreateNFillText packageData, bool itsAcceptTube, Queue queueItem) {
		string text = string.Empty;

		/*Проверка целой группы отправок, если отправка частью такой была*/
		PackageInformation.Data data = packageData.Data;
		if (data.Part != null)
			if (data.Part.Active)
				if (data.Part.Group != null) {
					foreach (CreateNFillText item in data.Part.Group.allPackagesData) {
						text = TextDataError(item.Data, itsAcceptTube, queueItem);
						if (text != string.Empty) {
							text = LanguageScript.GetTextByLanguage("The package is included in the group in which there is an erroneous premise") + " (" + text + ")";
							break;
						}
					}
				}

		if (text == string.Empty)
			text = TextDataError(data, itsAcceptTube, queueItem);

		return text;
	}

	/// <summary>
	/// Checks the properties in a fixed priority order and returns the first matching reason, or an
	/// empty string if none match.
	/// </summary>
	private static string TextDataError(PackageInformation.Data data, bool itsAcceptTube, Queue queueItem) {
		string text = string.Empty;

		if (data.Address != null && data.Address.Active && data.Address.Error)
			return LanguageScript.GetTextByLanguage("Problem with the address of the package");
		if (data.Call != null && data.Call.Active && data.Call.Error)
			return LanguageScript.GetTextByLanguage("Customer could refuse by phone");
		// A country error yields one of two messages depending on ErrorByNonText.
		if (data.Country != null && data.Country.Active && data.Country.Error && !data.Country.ErrorByNonText)
			return LanguageScript.GetTextByLanguage("Problem with the type of package");
		if (data.Country != null && data.Country.Active && data.Country.Error && data.Country.ErrorByNonText)
			return LanguageScript.GetTextByLanguage("Problem with the country");
		if (data.Date != null && data.Date.Active && data.Date.Error)
			return LanguageScript.GetTextByLanguage("Problem with delivery date");

		if (data.Documents != null && data.Documents.Country != null && data.Documents.Country.Active && data.Documents.Country.Error)
			return LanguageScript.GetTextByLanguage("The country does not match the accompanying documents");

		if (data.Documents != null && data.Documents.DateDelivery != null && data.Documents.DateDelivery.Active && data.Documents.DateDelivery.Error)
			return LanguageScript.GetTextByLanguage("The date delivery does not match the accompanying documents");

		if (data.Documents != null && data.Documents.Number != null && data.Documents.Number.Active && data.Documents.Number.Error)
			return LanguageScript.GetTextByLanguage("The parcel number does not match the accompanying documents");

		if (data.Documents != null && data.Documents.TypeDelivery != null && data.Documents.TypeDelivery.Active && data.Documents.TypeDelivery.Error)
			return LanguageScript.GetTextByLanguage("The type of delivery does not match the accompanying documents");

		if (data.Number != null && data.Number.Active && data.Number.Error)
			return LanguageScript.GetTextByLanguage("Problem with the number of the parcel");
		if (data.Products != null && data.Products.Active && data.Products.Error)
			return LanguageScript.GetTextByLanguage("Prohibited contents of the parcel");
		if (data.Radioactivity != null && data.Radioactivity.Active && data.Radioactivity.Error)
			return LanguageScript.GetTextByLanguage("Sending is radioactive");
		if (data.TypeDelivery != null && data.TypeDelivery.Active && data.TypeDelivery.Error)
			return LanguageScript.GetTextByLanguage("Problem with the type of delivery");
		// Sticker mismatches are checked last, so they decide the result only when nothing else is
		// wrong.
		if (data.Weight != null && data.Weight.Active && data.Weight.Error)
			return LanguageScript.GetTextByLanguage("The problem with weight");
		if (data.Weight != null && data.Weight.Active && data.Weight.ErrorStickers && itsAcceptTube)
			return LanguageScript.GetTextByLanguage("Stickers do not match weight");
		// Rejecting a parcel whose only issue is its stickers flips the verdict to "accepted". It
		// then still differs from PackageWithoutError, which is false, so it is scored as a
		// mistake with this explanation. In the accept tube, the check just above already fails
		// it.
		if (data.Weight != null && data.Weight.Active && data.Weight.ErrorStickers && !itsAcceptTube) {
			queueItem.PlayerPackageWithoutError = !queueItem.PlayerPackageWithoutError;
			return LanguageScript.GetTextByLanguage("There was only one problem with the parcel that you had to fix - the weight stickers had to be replaced");
		}

		return text;
	}

	/// <summary>
	/// Boxes in an active shipment group are ready only once the whole group is queued, while
	/// ungrouped boxes and mail are ready at once. Any other type is reported and stays
	/// unevaluated.
	/// </summary>
	private static bool AllPackageFromGroupInQueue(CreateNFillText packageData) {
		bool returnBool = false;
		if (packageData.TypeOfPackage == PackageInformation.TypeOfPackage.Box || packageData.TypeOfPackage == PackageInformation.TypeOfPackage.RoundBox) {
			if (packageData.Data.Part.Active) {
				returnBool = ThisGroupInQueue(packageData.Data.Part.Group);
			}
			else {
				returnBool = true;
			}

		}
		else if (packageData.TypeOfPackage == PackageInformation.TypeOfPackage.Mail) {
			returnBool = true;
		}
		else {
			ErrorToClient.Write("Для " + packageData.TypeOfPackage.ToString() + " нет кода расчета пакетов в группе!");
		}

		return returnBool;
	}

	/// <summary>
	/// Returns false at the first group member whose parcel data is in no queue record. An empty
	/// group counts as fully queued.
	/// </summary>
	private static bool ThisGroupInQueue(PackageGroup.Group group) {
		bool returnBool = true;

		foreach (CreateNFillText item in group.allPackagesData) {
			bool groupElementInQueue = false;
			foreach (Queue QueueElement in LevelSettings.Queue)
				if (item == QueueElement.PackageData) {
					groupElementInQueue = true;
					break;
				}

			if (!groupElementInQueue) {
				returnBool = false;
				break;
			}
		}

		return returnBool;
	}

	private static void AddInQueueGO(GameObject gameObject, bool itsAcceptTube, Vector3 tubePosition) {
		Queue newQueue = new Queue(gameObject, itsAcceptTube);

		if (newQueue.PackageData != null) {
			//Проверки на наличие в списке
			var SameCustomer = LevelSettings.Queue.
				Where(cust => cust.PackageData == newQueue.PackageData);

			// A parcel that is already queued, for example one entering again through another
			// collider, is ignored, so it is scored only once.
			if (SameCustomer.Count() == 0) {
				// Passes the distance between where the parcel was last released and this tube to
				// the achievement tracker.
				Achiement.DropToDistance(Vector3.Distance(newQueue.PackageData.lastPositionWhenDrop, tubePosition));
				LevelSettings.Queue.Add(newQueue);
				// The parcel stays hidden while it waits and is deleted only when its record is
				// scored.
				newQueue.PackageData.gameObject.SetActive(false);
			}
		}
		else {
			if (!NeedReturnToStartPosition(gameObject))
				PoolObject.Delete(gameObject, 0);
		}
	}

	/// <summary>
	/// Walks up from the object through its parents. If any of them is a registered instrument,
	/// that instrument is moved back to its stored position and rotation and the method returns
	/// true; otherwise it returns false.
	/// </summary>
	private static bool NeedReturnToStartPosition(GameObject gameObject) {
		bool returnBool = false;

		Transform[] objs = gameObject.GetComponentsInParent<Transform>();
		var listTransformInstruments = new System.Collections.Generic.List<Transform>();
		foreach(GameHelper.InstrumentTransforms item in LevelSettings.instrumentTransforms) {
			listTransformInstruments.Add(item.instrument.transform);
		}
		var anyInstrument = objs.Select(cust => cust).Intersect(listTransformInstruments);
		if(anyInstrument.Count() > 0) {
			gameObject = anyInstrument.FirstOrDefault().gameObject;
		}

		var findStruct = LevelSettings.instrumentTransforms.
				Where(cust => cust.instrument == gameObject);

		if (findStruct.Count() > 0) {
			returnBool = true;
			var structWithTransform = findStruct.FirstOrDefault();
			if (structWithTransform != null) {
				gameObject.transform.position = structWithTransform.position;
				gameObject.transform.rotation = structWithTransform.rotation;
			}
		}

		return returnBool;
	}
}
