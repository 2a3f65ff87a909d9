/*
 * Stands for the unzipped mods already in the local mods folder as one list entry; installing it
 * copies that folder's contents through the mod service instead of decompressing an archive.
 */
using UnityEngine;

public class PreInstalledMod : ModObject
{
    public PreInstalledMod()
    {
        _sourcePath = BELRENEXSingletonBase<ModService>.Instance.LocalModPath;
        _modName = "Preinstalled Mods";
        _author = "User";
        _description = "Unzipped mods in the local mods folder";
    }

    public override void InstallMod()
    {
        BELRENEXSingletonBase<ModService>.Instance.CopyLocalPreinstalledMods();
    }
}
