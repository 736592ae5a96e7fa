/*
 * Saves and restores the game state for one player folder, with each part of the state in its own
 * binary file. PatchInst must run first: it builds every file path from the folder, resets bonus
 * amounts and loads the menu file. SaveAll writes each part through Save. LoadAll and LoadNext
 * read the parts back through Load and apply them to objects already in the scene. Load returns
 * null for a missing file, and each caller checks the result's type before applying it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static ObjectSerializable;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

public static class GameSerialization
{
    /// <summary>
    /// Full paths of the per-part save files, all built by PatchInst; until it runs they are null,
    /// so DeleteAll, Save and Load need it called first.
    /// </summary>
    static string Ext;
    static string CameraPos;
    static string Quests;
    static string Skeletons;
    static string Buildings;
    static string Products;
    static string Techs;
    static string Souvenir;
    static string Workshop;
    static string Artifacts;
    static string Other;
    static string Menu;
    /// <summary>
    /// Player folder from the last PatchInst call; a different value on the next call counts as a
    /// player switch, and LoadAll deletes this folder on a version mismatch.
    /// </summary>
    public static string _PatchUser;

    /// <summary>
    /// Removes every per-part save file of the current folder, the menu file included; the settings
    /// file path set in PatchInst is not in this list.
    /// </summary>
    public static void DeleteAll()
    {
        File.Delete(CameraPos);
        File.Delete(Quests);
        File.Delete(Skeletons);
        File.Delete(Buildings);
        File.Delete(Products);
        File.Delete(Techs);
        File.Delete(Souvenir);
        File.Delete(Workshop);
        File.Delete(Artifacts);
        File.Delete(Other);
	File.Delete(Menu);
    }

    /// <summary>
    /// Paths take the form folder + name + ".sr", so a folder C:\p gives C:\p\quests.sr for the
    /// quests file.
    /// </summary>
    public static void PatchInst(string PatchUser)
    {
        Ext = ".sr";

        CameraPos = PatchUser + @"\cameraPos" + Ext;
        Quests = PatchUser + @"\quests" + Ext;
        Skeletons = PatchUser + @"\characters" + Ext;
        Buildings = PatchUser + @"\buildings" + Ext;
        Products = PatchUser + @"\products" + Ext;
        Techs = PatchUser + @"\technology" + Ext;
        Souvenir = PatchUser + @"\souvenir" + Ext;
        Workshop = PatchUser + @"\workshop" + Ext;
        Artifacts = PatchUser + @"\artifacts" + Ext;
        Other = PatchUser + @"\other" + Ext;
        Menu = PatchUser + @"\menu" + Ext;
        GameSettings._fileName = PatchUser + @"\settings" + Ext;

        // Bonus amounts start from zero for every player, whether or not the folder changed.
        foreach (var b in Bonuses._bonuses)
        {
            b.amount = 0;
        }

        // Only a change of folder rebuilds GameSettings; any exception from the constructor is
        // swallowed, so the settings instance may stay unchanged.
        if (_PatchUser != PatchUser)
        {
            _PatchUser = PatchUser;
            LoadMenu();

            try
            {
                GameSettings._instance = new GameSettings();
            }
            catch { }
        }
        else
        {
            LoadMenu();
        }
    }

    public static void LoadMenu()
    {
        IObjectSerializable obj = Load(Menu);
        if (obj is SerializableMenu)
        {
            (obj as SerializableMenu).Apply();
        }
    }

    /// <summary>
    /// The object is serialized into memory before the file is opened with FileMode.Create, so a
    /// serialization failure leaves any existing file untouched. Errors are only logged, never
    /// rethrown.
    /// </summary>
    public static void Save(string filename, IObjectSerializable objectSerializable)
    {
        Stream SaveFileStream = null;

        try
        {
            MemoryStream buffer = new MemoryStream();
            System.Runtime.Serialization.IFormatter serializer = new BinaryFormatter();
            serializer.Serialize(buffer, objectSerializable);

            SaveFileStream = new FileStream(filename,
                FileMode.Create,
                FileAccess.Write,
                FileShare.Read);
            buffer.WriteTo(SaveFileStream);
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.ToString());
        }
        finally
        {
            if (SaveFileStream != null)
            {
                SaveFileStream.Close();
            }
        }
    }
    /// <summary>
    /// Сохраняет все сериализиуемые объекты.
    /// </summary>

    public static void SaveAll()
    {
        // Buildings are saved first; the order of the files does not matter here because each part
        // goes to its own file.
        Save(Buildings, new SerializableBuildingList(SystemVars.Instance.BuildingList));
        Save(Products, new SerializableProducts(GameVars.Instance.products.GetProducts()));
        Save(Techs, new SerializableTech(GameVars.Instance.technology.GetProducts()));
        Save(Artifacts, new SerializableArtifacts(GameVars.Instance.artifacts.GetProducts()));
        Save(Souvenir, new SerializableSouvenirs(GameVars.Instance.souvenirs.GetProducts()));
        Save(Workshop, new SerializableWorkshop(GameVars.Instance.workshopProducts.GetProducts()));
        Save(CameraPos, new SerializableVector3(GameObjectsDictionaryLinks.Links.cameraHolder.transform.position));
        // Regular and quest characters are merged into one list and stored together in the
        // characters file; LoadNext later spawns them all from it.
        List<BaseCharacter> characters = new List<BaseCharacter>(SystemVars.Instance.CharacterList);
        characters.AddRange(SystemVars.Instance.QuestCharacterList);
        Save(Skeletons, new SerializableUnitList(characters));

        Save(Quests, new SerializableQuestList(GameObjectsDictionaryLinks.Links.gameEventController.EventsList));
        Save(Other, new SerializableOther());

        Save(Menu, new SerializableMenu());
    }
    /// <summary>
    /// Загружает все объекты. Все объекты аппливятся. начинает старт. включает все на сцене.
    /// </summary>
    public static void LoadAll()
    {
        // Sound stays off while saved state is applied and is switched back on at the end.
        Audio.On = false;

        GameObjectsDictionary.start = true;
        IObjectSerializable obj = Load(CameraPos);
        if (obj is SerializableVector3)
        {
            GameObjectsDictionaryLinks.Links.cameraHolder.transform.position = (obj as SerializableVector3).ToVector();
        }

        obj = Load(Buildings);
        if (obj is SerializableBuildingList)
        {
            var buildings = (obj as SerializableBuildingList).serializableBuildings;
            List<SerializableBuilding> foundBuildings = new List<SerializableBuilding>(buildings);
            // Scene buildings not yet matched; each entry is removed once a saved record has been
            // applied to it, so no building takes two records.
            List<BaseBuilding> toRemove = new List<BaseBuilding>(SystemVars.Instance.BuildingList);
            foreach (var savedBuilding in foundBuildings)
            {
                foreach (var b in toRemove)
                {
                    // Matching is done on text: type as an integer, then name, then position as
                    // Vector3.ToString. Type 3 with name Farm gives "3Farm" followed by the
                    // position text, so both sides go through the same formatting.
                    string buildingKey = (int)b.Type + b.Name + b.gameObject.transform.position.ToString();
                    string savedKey = savedBuilding.type.ToString() + savedBuilding.name + savedBuilding.id.ToVector().ToString();
                    if (savedKey == buildingKey)
                    {
                        savedBuilding.ApplyTo(b);
                        toRemove.Remove(b);
                        // Matched records are taken out of the saved list so the second pass sees
                        // only leftovers.
                        buildings.Remove(savedBuilding);
                        break;
                    }
                }
            }
            foundBuildings = new List<SerializableBuilding>(buildings);
            // Leftover records are tried against unmatched RepairBuilding objects at the same
            // exact position; the repair is completed and the record goes to the new building.
            if (foundBuildings.Count > 0 && toRemove.Count > 0)
            {
                foreach (var savedBuilding in foundBuildings)
                {
                    foreach (var b in toRemove)
                    {
                        if (savedBuilding.id.ToVector() == b.gameObject.transform.position && b is RepairBuilding)
                        {
                            GameObject newBuilding = (b as RepairBuilding).CompleteRepair();
                            savedBuilding.ApplyTo(newBuilding.GetComponent<BaseBuilding>());

                            Farm garden = newBuilding.GetComponent<Farm>();
                            if (garden != null)
                            {
                                foreach (var gardencell in garden.GetComponentsInChildren<GardenCell>())
                                {
                                    foreach (var savedCell in foundBuildings)
                                    {
                                        // Garden cells are found by name among the leftover
                                        // records; blanking a used record's name keeps it from
                                        // matching a second cell.
                                        if (savedCell.name == gardencell.Name)
                                        {
                                            savedCell.ApplyTo(gardencell);
                                            if (garden.gardenCellTextures.ContainsKey(gardencell.Product.Type))
                                            {
                                                // The cell texture is looked up by product type and
                                                // the cell's num index, and only if the farm has
                                                // textures for that type.
                                                var tex = garden.gardenCellTextures[gardencell.Product.Type][gardencell.num];
                                                gardencell.textureGo.renderer.material.mainTexture = tex;
                                            }
                                            toRemove.Remove(gardencell);
                                            savedCell.name = String.Empty;
                                            break;
                                        }
                                    }
                                }
                            }

                            toRemove.Remove(b);
                            buildings.Remove(savedBuilding);
                            break;
                        }
                    }
                }
            }
        }

        obj = Load(Other);
        if (obj is SerializableOther)
        {
            // Any version other than 1 deletes every file and the player folder itself. The menu
            // number becomes 1 when no player folders remain under AppData, otherwise 2. An error
            // naming the player is then shown, level 1 loads, and nothing after this is applied.
            if ((obj as SerializableOther).ver != 1)
            {
                //Удаление с выходом
                var files = System.IO.Directory.GetFiles(_PatchUser);
                foreach (var item in files)
                {
                    System.IO.File.Delete(item);
                }
                System.IO.Directory.Delete(_PatchUser);
                if (System.IO.Directory.GetDirectories(MenuGUI.AppData).Length == 0)
                {
                    MenuGUI._numMenu = 1;
                }
                else
                {
                    MenuGUI._numMenu = 2;
                }

                // The player name is the folder path with the AppData prefix and separator
                // removed.
                var playerName = _PatchUser.Replace(MenuGUI.AppData + @"\", string.Empty);
                NotificationGUI.StartDraw(UI.LocalizationString("ids_errorplayer").Replace("{0}", playerName), 0);

                Application.LoadLevel(1);
                MessageSystem.showMessages = true;
                return;
            }
            (obj as SerializableOther).Apply();
        }

        obj = Load(Products);
        if (obj is SerializableProducts)
        {
            // Warehouse and generator levels are restored before the product amounts.
            GameVars.Instance.products.warehouseLvl = (obj as SerializableProducts).warehouseLvl;
            GameVars.Instance.products.manageneratorLvl = (obj as SerializableProducts).manageneratorLvl;
            GameVars.Instance.products.SetProducts((obj as SerializableProducts).products);
        }
        obj = Load(Workshop);
        if (obj is SerializableWorkshop)
        {
            GameVars.Instance.workshopProducts.SetProducts((obj as SerializableWorkshop).products);
        }
        obj = Load(Souvenir);
        if (obj is SerializableSouvenirs)
        {
            GameVars.Instance.souvenirs.SetProducts((obj as SerializableSouvenirs).products);
        }
        obj = Load(Techs);
        if (obj is SerializableTech)
        {
            GameVars.Instance.technology.SetProducts((obj as SerializableTech).products);
        }
        obj = Load(Artifacts);
        if (obj is SerializableArtifacts)
        {
            GameVars.Instance.artifacts.SetProducts((obj as SerializableArtifacts).products);
        }
        obj = Load(Quests);
        if (obj is SerializableQuestList)
        {
            // Saved quests are matched to existing events by GUID; events with no saved entry keep
            // their current state, and saved quests with no event are ignored.
            var quests = (obj as SerializableQuestList).serializableQ;
            var eventsToUpdate = new List<GameEvent>(GameObjectsDictionaryLinks.Links.gameEventController.EventsList);
            List<SerializableQuest> toRemove = new List<SerializableQuest>(quests);
            foreach (var gameEvent in eventsToUpdate)
            {
                foreach (var savedQuest in toRemove)
                {
                    if (gameEvent.GUID == savedQuest.GUID)
                    {
                        savedQuest.ApplyTo(gameEvent);
                        toRemove.Remove(savedQuest);
                        break;
                    }
                }
            }
        }
        Audio.On = true;
    }

    /// <summary>
    /// Spawns the characters saved in the characters file, so it needs the scene's prefab lists in
    /// place.
    /// </summary>
    public static void LoadNext()
    {
        Audio.On = false;

        var obj = Load(Skeletons);
        if (obj is SerializableUnitList)
        {
            List<SerializableUnit> units = (obj as SerializableUnitList).serializableUnits;

            foreach (var element in units)
            {
                GameObject go = null;

                // Only the two ghost types pick a prefab, by the saved index num; the matching
                // flag marks that prefab as used, and any other type is skipped.
                switch (element.type)
                {
                    case CharacterVars.CharTypes.GhostMan:
                        go = GameObjectsDictionaryLinks.Links.CharactersVars.CharacterPrefabsMan[element.num];
                        GameObjectsDictionaryLinks.Links.CharactersVars.CharacterPrefabsManFlag[element.num] = true;
                        break;
                    case CharacterVars.CharTypes.GhostWoman:
                        go = GameObjectsDictionaryLinks.Links.CharactersVars.CharacterPrefabsWoman[element.num];
                        GameObjectsDictionaryLinks.Links.CharactersVars.CharacterPrefabsWomanFlag[element.num] = true;
                        break;
                    default:
                        break;
                }
                if (go != null)
                {
                    // AfterSpawnMain runs before ApplyTo, so the saved values are written after
                    // the spawn setup.
                    ICharacter character = ICharacter.PSpawn(go, element.position.ToVector());
                    if (character is BaseCharacter)
                    {
                        (character as BaseCharacter).AfterSpawnMain();
                    }
                    element.ApplyTo(character as BaseCharacter);
                }
            }
        }
        Audio.On = true;
    }

    /// <summary>
    /// Returns null when the file does not exist. Open and deserialize errors are not caught and
    /// reach the caller, while the stream is still closed.
    /// </summary>
    public static IObjectSerializable Load(string filename)
    {
        IObjectSerializable obj = null;

        Stream SaveFileStream = null;

        if (!File.Exists(filename))
        {
            return null;
        }

        try
        {
            SaveFileStream = new FileStream(filename,
                                            FileMode.Open,
                                            FileAccess.Read,
                                            FileShare.Read);

            System.Runtime.Serialization.IFormatter deserializer = new BinaryFormatter();
            obj = (IObjectSerializable)deserializer.Deserialize(SaveFileStream);
        }
        finally
        {
            if (SaveFileStream != null)
            {
                SaveFileStream.Close();
            }
        }
        return obj;
    }
}
