/// <summary>
/// A row of scene_list_cfg, keyed "scene_{sceneConfigID}". WorldPostion and MapPostion are the
/// corners "x1,z1;x2,z2" of the scene and of its map picture.
/// </summary>
public class SceneListCfg
{
    public string ID;
    public int MainScene;       // parent scene whose map this scene shares, 0 for none
    public int IsCircle;        // 1: a scene with the toxin (safe) circle
    public string WorldPostion;
    public string MapPostion;
}
