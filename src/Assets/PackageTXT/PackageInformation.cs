/*
 * Builds the randomized content of one parcel. Data first picks zero, one or two error kinds
 * through GetListOfErrors, then constructs each property object, handing it that error list and
 * the properties it depends on. Boxes and round boxes get every property. Mail gets only number,
 * country, sender country, date, delivery type, radioactivity, address and weight, so its other
 * fields stay null. The TypeOfPackage and Error enums name the parcel kinds and the kinds of
 * defect that can be planted.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PackageInformation : MonoBehaviour {

	[System.Serializable]
	public class Data {

		public TypeOfPackage Type;

		public PropertyPackage.PackageBarcode Barcode;
		public PropertyPackage.PackageNumber Number;
		public PropertyPackage.PackageDateDelivery Date;
		public PropertyPackage.PackageCountry Country;
		public PropertyPackage.PackageCountrySender CountrySender;
		public PropertyPackage.PackageTypeDelivery TypeDelivery;
		public PropertyPackage.PackageWeight Weight;
		public PropertyPackage.PackageProducts Products;
		public PropertyPackage.PackageRadioactivity Radioactivity;
		public PropertyPackage.PackagePart Part;
		public PropertyPackage.PackageCall Call;
		public PropertyPackage.PackageAddress Address;
		public PropertyPackage.PackageShippingDocuments Documents;

		public Data(CreateNFillText packageData, TypeOfPackage type) {
			Type = type;

			/* Достаем информацию о том будет ли ошибка */
			bool thereIsCanBeError = DifficultySettings.ChanceErrorInPackage();
			// Rolled before the error list is built because the same flag decides whether phone
			// and document errors may be planted, and it is passed on to the barcode property.
			bool NeedBarcode = DifficultySettings.ChanceBarcode();

			List<Error> ErrorForPackage = GetListOfErrors(thereIsCanBeError, type, NeedBarcode);

			// Construction order matters. Country comes before every property that takes it,
			// CountrySender before Radioactivity, TypeDelivery before Weight, and Products before
			// Call. Call receives this half-built Data while Address and Documents are still null,
			// and Documents is created last so all other box properties are assigned by then.
			if (type == TypeOfPackage.Box || type == TypeOfPackage.RoundBox) {

				Barcode = new PropertyPackage.PackageBarcode(ErrorForPackage, NeedBarcode);
				Number = new PropertyPackage.PackageNumber(ErrorForPackage);
				Country = new PropertyPackage.PackageCountry(Type, ErrorForPackage);
				CountrySender = new PropertyPackage.PackageCountrySender(Country, ErrorForPackage);
				Date = new PropertyPackage.PackageDateDelivery(Country, ErrorForPackage);
				TypeDelivery = new PropertyPackage.PackageTypeDelivery(Country, ErrorForPackage);
				Weight = new PropertyPackage.PackageWeight(TypeDelivery, Type, ErrorForPackage);
				Products = new PropertyPackage.PackageProducts(Country, ErrorForPackage);
				Radioactivity = new PropertyPackage.PackageRadioactivity(CountrySender, ErrorForPackage);
				Part = new PropertyPackage.PackagePart(packageData);
				Call = new PropertyPackage.PackageCall(this, Products, ErrorForPackage);
				Address = new PropertyPackage.PackageAddress(Country, ErrorForPackage);
				Documents = new PropertyPackage.PackageShippingDocuments(this, ErrorForPackage);
			}

			// Barcode, Products, Part, Call and Documents remain null for mail, so every reader of
			// these fields has to null-check them.
			if (type == TypeOfPackage.Mail) {
				Number = new PropertyPackage.PackageNumber(ErrorForPackage);
				Country = new PropertyPackage.PackageCountry(Type, ErrorForPackage);
				CountrySender = new PropertyPackage.PackageCountrySender(Country, ErrorForPackage);
				Date = new PropertyPackage.PackageDateDelivery(Country, ErrorForPackage);
				TypeDelivery = new PropertyPackage.PackageTypeDelivery(Country, ErrorForPackage);
				Radioactivity = new PropertyPackage.PackageRadioactivity(CountrySender, ErrorForPackage);
				Address = new PropertyPackage.PackageAddress(Country, ErrorForPackage);
				Weight = new PropertyPackage.PackageWeight(TypeDelivery, Type, ErrorForPackage);
			}
		}

		/// <summary>
		/// Returns an empty list when no error was rolled. Otherwise it draws picks from a pool
		/// built from the parcel type and the features enabled on the current level.
		/// </summary>
		private List<Error> GetListOfErrors(bool thereIsCanBeError, TypeOfPackage type, bool NeedBarcode) {
			List<Error> ErrorForPackage = new List<Error>();

			if (!thereIsCanBeError)
				return ErrorForPackage;

			List<Error> listAllErrors = new List<Error>();

			// Unity's integer Random.Range excludes the upper bound, so this is 1 or 2.
			int NumberOfErrors = Random.Range(1, 3);

			// Entries are repeated to weight the draw. With only the five base entries on a box,
			// Date has two chances in five of being the first pick.
			if (type == TypeOfPackage.Box || type == TypeOfPackage.RoundBox) {
				listAllErrors.Add(Error.Number);
				listAllErrors.Add(Error.Date);
				listAllErrors.Add(Error.Date);
				listAllErrors.Add(Error.Country);
				listAllErrors.Add(Error.TypeDelivery);

				if (DifficultySettings.ItUseInThatLvl("Weight", false)) { listAllErrors.Add(Error.Weight); listAllErrors.Add(Error.Weight); listAllErrors.Add(Error.Weight); }
				if (DifficultySettings.ItUseInThatLvl("WeightStickers", false)) { listAllErrors.Add(Error.WeightStickers); listAllErrors.Add(Error.WeightStickers); }
				if (DifficultySettings.ItUseInThatLvl("Products", false)) { listAllErrors.Add(Error.Product); listAllErrors.Add(Error.Product); listAllErrors.Add(Error.Product); }
				if (DifficultySettings.ItUseInThatLvl("Radioactivity", false)) { listAllErrors.Add(Error.Radioactivity); listAllErrors.Add(Error.Radioactivity); listAllErrors.Add(Error.Radioactivity); }
				if (DifficultySettings.ItUseInThatLvl("Phone", false) && NeedBarcode) { listAllErrors.Add(Error.Phone); listAllErrors.Add(Error.Phone); }
				if (DifficultySettings.ItUseInThatLvl("Address", false)) { listAllErrors.Add(Error.Address); listAllErrors.Add(Error.Address); listAllErrors.Add(Error.Address); }
				// The four document mismatches are added once each, so each is less likely than a
				// tripled kind such as Weight.
				if (DifficultySettings.ItUseInThatLvl("Documents", false) && NeedBarcode) {
					listAllErrors.Add(Error.NumberDoc);
					listAllErrors.Add(Error.CountryDoc);
					listAllErrors.Add(Error.TypeDeliveryDoc);
					listAllErrors.Add(Error.DateDoc);
				}
			}

			if (type == TypeOfPackage.Mail) {
				listAllErrors.Add(Error.Number);
				listAllErrors.Add(Error.Date);
				listAllErrors.Add(Error.Date);
				listAllErrors.Add(Error.Country);
				listAllErrors.Add(Error.TypeDelivery);
				if (DifficultySettings.ItUseInThatLvl("Weight", false)) { listAllErrors.Add(Error.Weight); listAllErrors.Add(Error.Weight); listAllErrors.Add(Error.Weight); }
				if (DifficultySettings.ItUseInThatLvl("Radioactivity", false)) { listAllErrors.Add(Error.Radioactivity); listAllErrors.Add(Error.Radioactivity); listAllErrors.Add(Error.Radioactivity); }
				if (DifficultySettings.ItUseInThatLvl("Address", false)) { listAllErrors.Add(Error.Address); listAllErrors.Add(Error.Address); listAllErrors.Add(Error.Address); }
			}

			// Each pick removes only one copy by index, so the other copies stay and both picks
			// can be Date. The count check stops the loop if the pool runs out first.
			for (int i = 1; i <= NumberOfErrors; i++) {
				if (listAllErrors.Count() == 0)
					break;

				int randomIndexError = Random.Range(0, listAllErrors.Count());
				ErrorForPackage.Add(listAllErrors[randomIndexError]);
				listAllErrors.RemoveAt(randomIndexError);
			}
			return ErrorForPackage;

		}
	}

	/// <summary>
	/// Box and RoundBox get identical handling in Data and in the scoring checks; Mail gets the
	/// reduced property set.
	/// </summary>
	public enum TypeOfPackage {
		Box, Mail, RoundBox
	}

	/// <summary>
	/// The Doc entries are the kinds later reported as mismatches between the parcel and its
	/// accompanying documents.
	/// </summary>
	public enum Error {
		Number, Date, Country, TypeDelivery, Weight, WeightStickers, Product,
		Radioactivity, Phone, Address, NumberDoc, CountryDoc, TypeDeliveryDoc, DateDoc
	}
}
