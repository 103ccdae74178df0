/*
 * Manages random groups of packages that share an id and numbered slots. SetPackageGroups builds a
 * pool of groups, but only for levels that use the "GroupPart" rule. AddFromPackageGroups moves a
 * batch from LevelSettings.PackageGroups into LevelSettings.CurrentPackageGroups and rolls which
 * spawn positions in a cycle get a grouped package. NeedAddToPackage is called once per spawned
 * package and answers from that roll, GetRandomPackage picks a current group, and
 * GetFreeNumberFromGroup hands out that group's slot numbers until it is used up and dropped. The
 * counter CurentPackage and the array indexesPackageInGroup are static state shared by these
 * calls.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class PackageGroup : MonoBehaviour
{
    /// <summary>
    /// One rolled spawn position per package in the current batch, each in
    /// 1..GameSettings.CountSpawnedPackage; values may repeat, so a batch can mark fewer distinct
    /// positions than it has packages.
    /// </summary>
    public static int[] indexesPackageInGroup;

    internal static List<Group> SetPackageGroups()
    {
        List<Group> groups = new List<Group>();

        // Levels without the "GroupPart" rule get an empty list, which later makes
        // GetRandomPackage return null.
        if (!DifficultySettings.ItUseInThatLvl("GroupPart", false))
            return groups;

        // Builds 100 groups, i running from 0 through 99.
        for (int i = 0; i <= 99; i++)
        {
            Group newGroup = new Group(DifficultySettings.GetCountPackageInGroupByLvl());
            groups.Add(newGroup);
        }

        return groups;
    }

    internal static Group GetRandomPackage()
    {
        // An exhausted current set is refilled from the pool; if the pool is also empty the caller
        // gets null.
        if (LevelSettings.CurrentPackageGroups.Count() == 0)
            LevelSettings.CurrentPackageGroups = AddFromPackageGroups();
        if (LevelSettings.CurrentPackageGroups.Count() == 0)
            return null;

        int randomIndex = Random.Range(0, LevelSettings.CurrentPackageGroups.Count());
        return LevelSettings.CurrentPackageGroups[randomIndex];
    }
    public static List<Group> AddFromPackageGroups()
    {
        // The requested count is clamped to what remains in the pool, and the groups are taken
        // from the front of the pool in order.
        int countGroups = DifficultySettings.GetCountPackageGroupsByLvl();
        if (countGroups > LevelSettings.PackageGroups.Count())
            countGroups = LevelSettings.PackageGroups.Count();
        List<Group> addedGroups = new List<Group>();
        int countPackageByGroup = 0;
        for (int i = 0; i < countGroups; i++)
        {
            addedGroups.Add(LevelSettings.PackageGroups[i]);
            countPackageByGroup += LevelSettings.PackageGroups[i].allPackages.Count();
        }
        // Removal happens after the loop so the pool list is not changed while it is being indexed
        // above.
        foreach (Group item in addedGroups)
        {
            LevelSettings.PackageGroups.Remove(item);
        }
        // A new batch restarts the spawn counter and rerolls positions for its packages.
        CurentPackage = 0;
        indexesPackageInGroup = GetRandomNumberToPackageInGroup(countPackageByGroup);
        return addedGroups;
    }

    private static int[] GetRandomNumberToPackageInGroup(int countPackage)
    {
        int[] randomNumbers = new int[countPackage];
        for (int i = 0; i < countPackage; i++)
        {
            // Integer Random.Range excludes its upper bound, so the +1 makes CountSpawnedPackage
            // itself a possible value.
            randomNumbers[i] = Random.Range(1, GameSettings.CountSpawnedPackage + 1);
        }
        return randomNumbers;
    }

    public static int CurentPackage = 0;
    internal static int GetFreeNumberFromGroup(Group group)
    {
        // Precondition: the group still has a free number. Example: with free numbers {1,3,4}, if
        // index 1 is picked the method returns 3 and leaves {1,4}.
        int freeIndex = Random.Range(0, group.freeNumbers.Count());
        int freeNumber = group.freeNumbers[freeIndex];
        group.freeNumbers.RemoveAt(freeIndex);

        // Taking the last number removes the group from the current set so it is not picked again.
        if (group.freeNumbers.Count() == 0)
        {
            LevelSettings.CurrentPackageGroups.Remove(group);
        }

        return freeNumber;
    }

    internal static bool NeedAddToPackage()
    {
        // Example with CountSpawnedPackage 5 and indexes {2,5,2}: successive calls move the
        // counter through 1..5 and return true at 2 and 5. The sixth call wraps the counter to 1,
        // refilling the groups first if none remain.
        CurentPackage++;
        if(CurentPackage>GameSettings.CountSpawnedPackage)
        {
            if (LevelSettings.CurrentPackageGroups.Count() == 0)
                LevelSettings.CurrentPackageGroups = AddFromPackageGroups();
            CurentPackage = 1;
        }
        int index = System.Array.IndexOf(indexesPackageInGroup, CurentPackage);
        if (index >= 0)
            return true;
        return false;
    }

    public class Group
    {
        public string id;
        public PropertyPackage.PackagePart[] allPackages;
        public CreateNFillText[] allPackagesData;
        public List<int> freeNumbers;

        public Group(int count)
        {
            id = GetRandomIdForGroup();
            // The integer range excludes count, so a count of 5 gives 2, 3 or 4 packages.
            int countPackages = Random.Range(2, count);
            allPackages = new PropertyPackage.PackagePart[countPackages];
            allPackagesData = new CreateNFillText[countPackages];
            freeNumbers = new List<int>();
            for (int i = 0; i < countPackages; i++)
            {
                // Slot numbers start at 1 and match the package count, so 3 packages give {1,2,3}.
                freeNumbers.Add(i + 1);
            }
        }

        private string GetRandomIdForGroup()
        {
            // The id is the binary string of a number from 9 to 998 with a letter in front; for
            // example, 9 gives "1001", and case 2 turns it into "C1001".
            int num = Random.Range(9, 999);
            string groupId = System.Convert.ToString(num, 2);
            groupId = groupId.ToUpper();
            switch (Random.Range(0, 10))
            {
                case 0:
                    groupId = "A" + groupId;
                    break;
                case 1:
                    groupId = "B" + groupId;
                    break;
                case 2:
                    groupId = "C" + groupId;
                    break;
                case 3:
                    groupId = "D" + groupId;
                    break;
                case 4:
                    groupId = "F" + groupId;
                    break;
                case 5:
                    groupId = "Q" + groupId;
                    break;
                case 6:
                    groupId = "W" + groupId;
                    break;
                case 7:
                    groupId = "G" + groupId;
                    break;
                case 8:
                    groupId = "T" + groupId;
                    break;
                case 9:
                    groupId = "Z" + groupId;
                    break;
                case 10:
                    groupId = "O" + groupId;
                    break;
                default:
                    groupId = "/" + groupId;
                    break;
            }
            return groupId;
        }
    }
}
