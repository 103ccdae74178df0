using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;

//Скрипт для спавна коробок
public class PackageSpawner : MonoBehaviour
{

	//Раз в 1 секунду проверяем надо ли создать новый пакст
	public Transform[] dotSpawns;

	//Создать 1 раз при запуске
	public Transform[] dotSpawnsOnce;

	/// <summary>
	/// Looked up by name at Start if it was not set in the inspector.
	/// </summary>
	public GameHelper gameHelper;

	//Если пакет в поле зрения, то мы не спавним другой пакет
	private List<CreateNFillText> packages = new List<CreateNFillText>();

	private float secondToUpdate = 1;

    void Start()
	{
		if(gameHelper == null)
		{
			GameObject g = GameObject.Find("GameHelper");
			if(g != null)
			{
				gameHelper = g.GetComponent<GameHelper>();
			}
		}

		// One-time spawn points are filled 0.05 s after start, 0.01 s apart.
		StartCoroutine(CreateOnceDot());
	}

	private IEnumerator CreateOnceDot()
	{
		yield return new WaitForSeconds(0.05f);

		foreach (Transform t in dotSpawnsOnce)
		{
			CreatePackageAtDot(t);

			yield return new WaitForSeconds(0.01f);
		}

		yield return null;
	}

	//Каждый кадр   
	void FixedUpdate()
	{
		if (secondToUpdate > 0)
		{
			secondToUpdate -= Time.deltaTime;
			return;
		}

		secondToUpdate = 1;
		CheckForCreateNew();   
	}

	//Раз в секунду проверяем какие пакеты есть в зоне видимости если их нет - спавним коробку
	private void CheckForCreateNew()
	{
        // New packages spawn only while no package is inside this trigger. A package counts only
        // after it enters the trigger, so if the dots lie outside, a new batch starts every
        // second.
        if (packages == null || packages.Count > 0)
            return;

		//Если пакетов нету, то создаем их
		StartCoroutine(CreateForAllDots());
	}

	//Создаем для каждой точки спавна пакет
	private IEnumerator CreateForAllDots()
	{
		foreach (Transform t in dotSpawns)
		{
			CreatePackageAtDot(t);

			yield return new WaitForSeconds(0.05f);
		}

		yield return null;  
	}

	private void CreatePackageAtDot(Transform t)
	{
		GameObject newPackage = GetAvailablePackage();
		if (newPackage == null)
		{
			return;
		}

		//Создаем коробку
		newPackage.transform.position = t.position;
		newPackage.transform.rotation = t.rotation;
	}

    //Получить доступный пакет
	private GameObject GetAvailablePackage()
    {
        if (LevelSettings.AvailablePackages == null || LevelSettings.AvailablePackages.Count == 0)
			return null;

		List<GameHelper.AvailablePackages> packagesForUse = new List<GameHelper.AvailablePackages>();

        // When "GroupPart" is used and the ChanceToBox roll passes, Mail packages are left out.
        if(DifficultySettings.ItUseInThatLvl("GroupPart") && DifficultySettings.ChanceToBox())
        {
            foreach(var p in LevelSettings.AvailablePackages)
		    {
                if(p.type != PackageInformation.TypeOfPackage.Mail)
                    packagesForUse.Add(p);
            }
        }
        else
        {
            foreach(var p in LevelSettings.AvailablePackages)
		    {
                packagesForUse.Add(p);
            }
        }

		if (packagesForUse.Count == 0)
			return null;

		// Each entry gets an equal slice of the roll. Random.Range with ints gives 0..99. With 4
		// entries each slice is 25, so a roll of 60 gives 60/25 - 0.5 = 1.9, which rounds to index
		// 2.
		float len = packagesForUse.Count() - 1;
		float randNumber = UnityEngine.Random.Range(0, 100);
		float equal = (100 / (len + 1));
		randNumber = randNumber / equal - 0.5f;
		// Keeps the top rolls on the last entry.
		if(randNumber > len)
		{
			randNumber = len; 
		}

		int index = (int)Math.Round(randNumber);
		if(index > len)
		{
			index = packagesForUse.Count() - 1;
		}

		// If the pool returns null, that dot simply gets no package.
		return PoolObject.GetFreeGameObject(packagesForUse[index].package);
	}

	//Если пакет заходит в зону видимости, то мы считаем его созданным
	void  OnTriggerEnter(Collider other)
	{
		// Colliders on a child of the package are matched through the parent lookup.
		CreateNFillText cnft = other.GetComponentInChildren<CreateNFillText>();
        if(cnft == null)
        {
            cnft = other.GetComponentInParent<CreateNFillText>(); 
        }

		if (cnft == null)
        {
            return;
        }

        // Keeps each package listed once, even when several of its colliders enter.
        if(!packages.Contains(cnft))
            packages.Add(cnft);
	}

	//Если пакет не в зоне видимости, то мопыт создат его
	void OnTriggerExit(Collider other)
	{
		CreateNFillText cnft = other.GetComponentInChildren<CreateNFillText>();
		if(cnft == null)
			cnft = other.GetComponentInParent<CreateNFillText>();

		if (cnft == null)
			return;

		packages.Remove(cnft);
    }
}
