/*
 * Holds a serializable avatar outfit (model type, weapon category, part-hide flags and id arrays
 * for object parts and body parts) and builds Unity GameObjects from it, either in one blocking
 * call or as chained coroutines. Generate validates the ids, then builds the body: it loads each
 * part mesh, rebinds it to the avatar skeleton and merges it into one renderer. After that it
 * loads the attachable object parts and their textures. Both paths write into the static objects
 * array, and the async path also collects body renderers in the static parts_async list.
 * Coroutines run on ResidentRoot's MonoBehaviour, and loaded assets stay cached by path until
 * ClearCache.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// 現在着装情報
/// </summary>
[Serializable]
internal sealed class AvatarInformation : DataBasis
{
    /// <summary>
    /// モデル状態
    /// </summary>
    [SerializeField]
    internal AvatarModelType modelType = AvatarModelType.Boy;

    /// <summary>
    /// 装備状態情報
    /// </summary>
    [SerializeField]
    internal WeaponCategory weaponCategory;

    /// <summary>
    /// オブジェクトパーツのメッシュID
    /// </summary>
    [SerializeField]
    internal int[] objectMeshId = new int[3];

    /// <summary>
    /// オブジェクトパーツのテクスチャID
    /// </summary>
    [SerializeField]
    internal int[] objectTextureId = new int[]
    {
        0,
        0,
        0,
    };

    /// <summary>
    /// 素体パーツのメッシュID
    /// </summary>
    [SerializeField]
    internal int[] bodyMeshId = new int[]
    {
        0,
        0,
        0,
        0,
        0,
        0,
        0,
    };

    /// <summary>
    /// 素体パーツのテクスチャID
    /// </summary>
    [SerializeField]
    internal int[] bodyTextureId = new int[]
    {
        0,
        0,
        0,
        0,
        0,
        0,
        0,
        0,
        0,
    };

    /// <summary>
    /// パーツ非表示フラグ
    /// </summary>
    [SerializeField]
    internal AccessoryDisplayOffParts displayOffParts;

    /// <summary>
    /// MonoBehaviour本体
    /// </summary>
    private MonoBehaviour mb;

    /// <summary>
    /// デバッグ用時間計測１
    /// </summary>
    private DateTime debugTime1;

    /// <summary>
    /// デバッグ用時間計測２
    /// </summary>
    private DateTime debugTime2;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public AvatarInformation()
    {
    }

    /// <summary>
    /// コンストラクタ（ディープコピー）
    /// </summary>
    /// <param name="src">ディープコピー元となる着装情報</param>
    internal AvatarInformation(AvatarInformation src)
    {
        // Fills this instance through CopyFrom from DataBasis. The generation state is static, so
        // a copy shares the objects array, the async parts list and the asset cache with every
        // other instance.
        CopyFrom(src);
    }

    /// <summary>
    /// オブジェクトパーツを保持しておく配列。
    /// </summary>
    private static GameObject[] objects = null;

    /// <summary>
    /// 非同期の時だけ使用する
    /// </summary>
    private static List<SkinnedMeshRenderer> parts_async = null;

    /// <summary>
    /// Asset cache for LoadAssetStatic, keyed by the full path with the external models prefix and
    /// no extension. It also stores null when a load finds nothing, and only ClearCache empties it.
    /// </summary>
    private static Dictionary<string, Object> dict = new Dictionary<string, Object>();

    /// <summary>
    /// Spawn position for the avatar prefab and the body-part instances in the async path. The
    /// async Generate later moves each finished object to Vector3.zero.
    /// </summary>
    private static Vector3 init_pos = new Vector3(0.0f, 0, -10000.0f);

    /// <summary>
    /// 文字列に変換する
    /// </summary>
    /// <returns>文字列</returns>
    public override string ToString()
    {
        // Builds the multi-line dump appended to this file's error logs. Each array index is cast
        // to its part enum, so entries print by part name rather than by number.
        StringBuilder sb = new StringBuilder();

        sb.Append(base.ToString() + "\n");

        sb.Append("modelType=" + modelType + "\n");

        sb.Append("weaponCategory=" + weaponCategory + "\n");

        sb.Append("displayOffParts=" + displayOffParts + "\n");

        for (int i = 0; i < objectMeshId.Length; i++)
        {
            sb.Append("objectMeshId[" + (AvatarObjectPart)i + "]=" + objectMeshId[i] + "\n");
        }

        for (int i = 0; i < objectTextureId.Length; i++)
        {
            sb.Append("objectTextureId[" + (AvatarObjectPart)i + "]=" + objectTextureId[i] + "\n");
        }

        for (int i = 0; i < bodyMeshId.Length; i++)
        {
            sb.Append("bodyMeshId[" + (AvatarMeshPart)i + "]=" + bodyMeshId[i] + "\n");
        }

        for (int i = 0; i < bodyTextureId.Length; i++)
        {
            sb.Append("bodyTextureId[" + (AvatarTexturePart)i + "]=" + bodyTextureId[i] + "\n");
        }

        return sb.ToString();
    }

    /// <summary>
    /// 正当性確認と矯正。呼び出し元は必要に応じて
    /// </summary>
    /// <param name="correct">矯正あり＝true</param>
    /// <returns>確認結果、true/false</returns>
    private bool Correct(bool correct)
    {
        // The structural length check runs first. A null or wrong-sized array fails in both modes
        // and is never repaired, because the index loops below depend on the fixed sizes.
        if (!IsValidStruct())
        {
            return false;
        }

        // In repair mode an enum value outside the defined members is clamped by sign: a negative
        // value becomes member 0 and a positive one becomes Girl, so (AvatarModelType)99 turns
        // into Girl. In check mode the first such value is logged and the method returns false.
        if (!Utility.IsEnumDefined(typeof(AvatarModelType), modelType))
        {
            if (correct)
            {
                if ((int)modelType < 0)
                {
                    modelType = 0;
                }
                else
                {
                    modelType = AvatarModelType.Girl;
                }

            }
            else
            {
                Debug.LogError("AvatarInformation#IsValid wrong modelType=" + (int)modelType);
                return false;
            }
        }

        // Same sign clamp for the weapon category: negatives become 0 and other undefined values
        // become MagicalGun.
        if (!Utility.IsEnumDefined(typeof(WeaponCategory), weaponCategory))
        {
            if (correct)
            {
                if ((int)weaponCategory < 0)
                {
                    weaponCategory = 0;
                }
                else
                {
                    weaponCategory = WeaponCategory.MagicalGun;
                }

            }
            else
            {
                Debug.LogError("AvatarInformation#IsValid wrong weaponCategory=" + (int)weaponCategory);
                return false;
            }
        }

        // Same sign clamp for the hide flags: negatives become 0 and other undefined values become
        // OtherMask.
        if (!Utility.IsEnumDefined(typeof(AccessoryDisplayOffParts), displayOffParts))
        {
            if (correct)
            {
                if ((int)displayOffParts < 0)
                {
                    displayOffParts = 0;
                }
                else
                {
                    displayOffParts = AccessoryDisplayOffParts.OtherMask;
                }

            }
            else
            {
                Debug.LogError("AvatarInformation#IsValid wrong displayOffParts=" + (int)displayOffParts);
                return false;
            }
        }

        // Negative mesh ids are reset to 0, except UNEQUIPPED_ID, which marks an empty slot and
        // passes. id is computed the same way in both modes. Repair writes it back, and check mode
        // fails when it differs, so -3 either becomes 0 or fails the check.
        for (int i = 0; i < objectMeshId.Length; i++)
        {
            int id = objectMeshId[i];
            if (id != AvatarDefinition.UNEQUIPPED_ID && id < 0)
            {
                id = 0;
            }

            if (correct)
            {
                objectMeshId[i] = id;
            }
            else if (objectMeshId[i] != id)
            {
                Debug.LogError("AvatarInformation#IsValid wrong objectMeshId=" + objectMeshId[i] + " part=" + (AvatarMeshPart)i);
                return false;
            }
        }

        // Texture ids have no empty-slot marker, so every negative value maps to 0. An unequipped
        // part's texture id goes unused, because texture setup returns on an UNEQUIPPED_ID mesh id
        // first.
        for (int i = 0; i < objectTextureId.Length; i++)
        {
            int id = objectTextureId[i];
            if (id < 0)
            {
                id = 0;
            }

            if (correct)
            {
                objectTextureId[i] = id;
            }
            else if (objectTextureId[i] != id)
            {
                Debug.LogError("AvatarInformation#IsValid wrong objectTextureId=" + objectTextureId[i] + " part=" + (AvatarMeshPart)i);
                return false;
            }
        }

        // Body mesh ids follow the object mesh rule: UNEQUIPPED_ID survives and any other negative
        // becomes 0.
        for (int i = 0; i < bodyMeshId.Length; i++)
        {
            int id = bodyMeshId[i];
            if (id != AvatarDefinition.UNEQUIPPED_ID && id < 0)
            {
                id = 0;
            }

            if (correct)
            {
                bodyMeshId[i] = id;
            }
            else if (bodyMeshId[i] != id)
            {
                Debug.LogError("AvatarInformation#IsValid wrong bodyMeshId=" + bodyMeshId[i] + " part=" + (AvatarMeshPart)i);
                return false;
            }
        }

        // Body texture ids follow the object texture rule: every negative becomes 0.
        for (int i = 0; i < bodyTextureId.Length; i++)
        {
            int id = bodyTextureId[i];
            if (id < 0)
            {
                id = 0;
            }

            if (correct)
            {
                bodyTextureId[i] = id;
            }
            else if (bodyTextureId[i] != id)
            {
                Debug.LogError("AvatarInformation#IsValid wrong bodyTextureId=" + bodyTextureId[i] + " part=" + (AvatarMeshPart)i);
                return false;
            }
        }

        // 顔部分と肌部分のテクスチャIDを合わせる
        if (bodyTextureId[(int)AvatarTexturePart.HEAD] != bodyTextureId[(int)AvatarTexturePart.SKIN])
        {
            // The face texture must equal the skin texture. Repair copies SKIN onto HEAD, never
            // the reverse, so a head id of 2 with a skin id of 5 becomes 5.
            if (correct)
            {
                bodyTextureId[(int)AvatarTexturePart.HEAD] = bodyTextureId[(int)AvatarTexturePart.SKIN];
            }
            else
            {
                Debug.LogError("AvatarInformation#IsValid not match skin face=" + bodyTextureId[(int)AvatarTexturePart.HEAD] + " body=" + bodyTextureId[(int)AvatarTexturePart.SKIN]);
                return false;
            }
        }

        // Reached when every check passed or, in repair mode, after all fields were brought into
        // range.
        return true;
    }

    /// <summary>
    /// 正当性を矯正。呼び出し元は安全上必要な場合に呼び出して修正という扱いにして欲しい。
    /// </summary>
    internal void Correct()
    {
        // Repairs in place and drops the result. If IsValidStruct fails, nothing is repaired and
        // only the error log shows it.
        Correct(true);
    }

    /// <summary>
    /// 正当性を確認
    /// </summary>
    /// <returns>true/false</returns>
    internal bool IsValid()
    {
        // Check-only mode: no field is written, and the first bad value is logged before false is
        // returned.
        return Correct(false);
    }

    /// <summary>
    /// 正当性を確認。構造のみ
    /// </summary>
    /// <returns>true/false</returns>
    internal bool IsValidStruct()
    {
        // Sizes are fixed at 3 object parts, 7 body mesh parts and 9 body texture parts, matching
        // the field initializers. The index loops in Correct, GenerateBody and GenerateObjects
        // depend on these sizes.
        if (objectMeshId == null || objectMeshId.Length != 3)
        {
            Debug.LogError("AvatarInformation#IsValidStruct wrong objectMeshId");
            return false;
        }

        if (objectTextureId == null || objectTextureId.Length != 3)
        {
            Debug.LogError("AvatarInformation#IsValidStruct wrong objectTextureId");
            return false;
        }

        if (bodyMeshId == null || bodyMeshId.Length != 7)
        {
            Debug.LogError("AvatarInformation#IsValidStruct wrong bodyMeshId");
            return false;
        }

        if (bodyTextureId == null || bodyTextureId.Length != 9)
        {
            Debug.LogError("AvatarInformation#IsValidStruct wrong bodyTextureId");
            return false;
        }

        return true;
    }

    /// <summary>
    /// 装備情報を読み込んで、オブジェクトを配列に生成する
    /// </summary>
    /// <returns></returns>
    internal GameObject[] Generate()
    {
        // Resets the shared static array so part setup starts from empty slots. Objects from an
        // earlier generation are not destroyed here; they stay with whoever received the earlier
        // array.
        objects = null;

        GetMonoBehaviour();

        // Starts freeing assets that nothing references before the new prefabs are loaded with
        // Resources.Load.
        Resources.UnloadUnusedAssets();

        try
        {
            objects = new GameObject[3];

            // IsValid only checks, so invalid data makes this return null instead of being
            // repaired; call Correct() beforehand to get clamped values. The new empty array stays
            // in the static field.
            if (!IsValid())
            {
                Debug.LogError("AvatarInformation#Generate wrong info\n" + this);
                return null;
            }

            // GenerateBody logs and returns null on any failure. In that case no object parts are
            // built and the result holds only nulls.
            GameObject avatar = GenerateBody();

            objects[(int)AvatarObjectPart.Body] = avatar;
            if (avatar != null)
            {
                GenerateObjects(avatar);
            }
            // Applies the same runtime settings to the body and every object part: no root motion,
            // normal update mode and animation even when off screen. Light probes are switched on
            // for every skinned renderer, including inactive ones, because GetComponentsInChildren
            // is called with true.
            foreach (GameObject obj in objects)
            {
                if (obj == null)
                {
                    continue;
                }
                Animator anim = obj.GetComponent<Animator>();
                if (anim != null)
                {
                    anim.applyRootMotion = false;
                    anim.updateMode = AnimatorUpdateMode.Normal;
                    anim.cullingMode = AnimatorCullingMode.AlwaysAnimate;
                }

                SkinnedMeshRenderer[] meshes = obj.GetComponentsInChildren<SkinnedMeshRenderer>(true);
                foreach (SkinnedMeshRenderer mesh in meshes)
                {
                    mesh.useLightProbes = true;
                }
            }
        }
        catch (Exception e)
        {
            // Exceptions are logged and the partly filled array is still returned, so callers must
            // null-check each slot.
            Debug.LogError("AvatarInformation#Generate fail e=" + e + "\n" + this);
        }

        return objects;
    }

    /// <summary>
    /// 装備情報を読み込んで、オブジェクトを配列に生成する非同期
    /// </summary>
    internal IEnumerator Generate(Action<GameObject[]> callback, bool isModal)
    {
        // Coroutine form of Generate. callback receives the same static array once every part is
        // built; if the data is invalid, the coroutine ends without calling callback.
        MissionController.debugWatch.checkTime("_______Generate S");
        objects = null;

        GetMonoBehaviour();

        {
            objects = new GameObject[3];

            if (!IsValid())
            {
                Debug.LogError("AvatarInformation#Generate wrong info\n" + this);
                yield break;
            }

            // Each stage starts as its own coroutine on mb and is awaited by polling a flag once
            // per frame, so the body is complete before any object part starts.
            GameObject avatar = null;
            bool isEnd = false;
            mb.StartCoroutine(GenerateBodyAsync(
                (obj) =>
                {
                    avatar = obj;
                    isEnd = true;
                },
                isModal));

            while (!isEnd)
            {
                yield return 0;
            }

            objects[(int)AvatarObjectPart.Body] = avatar;
            // Object parts attach to joints found on the avatar, so they are generated only when a
            // body exists.
            if (avatar != null)
            {
                isEnd = false;
                mb.StartCoroutine(GenerateObjectsAsync(avatar,
                    () =>
                    {
                        isEnd = true;
                    },
                    isModal));
                while (!isEnd)
                {
                    yield return null;
                }
            }
            foreach (GameObject obj in objects)
            {
                if (obj == null)
                {
                    continue;
                }

                Animator animator = obj.GetComponent<Animator>();
                if (animator != null)
                {
                    animator.applyRootMotion = false;
                    animator.updateMode = AnimatorUpdateMode.Normal;
                    animator.cullingMode = AnimatorCullingMode.AlwaysAnimate;
                }
                SkinnedMeshRenderer[] meshes = obj.GetComponentsInChildren<SkinnedMeshRenderer>(true);
                foreach (SkinnedMeshRenderer renderer in meshes)
                {
                    renderer.useLightProbes = true;
                }
                // For this one content id every generated object is deactivated before it is
                // handed back. Other content receives the objects still active.
                if (ContentManager.NowContentId == "SampleRaidMissionContent")
                {
                    obj.SetActive(false);//ブロックビルド対策
                }
                // Moves each object from its spawn point (init_pos for the body, the avatar
                // position for object parts) to the origin before the callback.
                obj.transform.position = Vector3.zero; //オフセットをゼロに戻す。
            }
        }
        // Called only on the valid path, after the shared objects array is complete.
        callback(objects);
        MissionController.debugWatch.checkTime("_______Generate E");
    }

    /// <summary>
    /// 装備情報を読み込んで、オブジェクトを配列に生成する非同期
    /// </summary>
    internal IEnumerator Generate(Action<GameObject[]> callback)
    {
        // Overload that sets isModal to true and waits for the whole generation.
        GetMonoBehaviour();
        yield return mb.StartCoroutine(Generate(callback, true));
    }

    #region 非同期

    /// <summary>
    /// 部品アバターの外装を取得遅延型
    /// </summary>
    private void GenerateObjects(GameObject avatar)
    {
        try
        {
            // All object models are built before any texture. SetupObjectPartModel fills the
            // static objects slots that SetObjectPartTexture reads back, and both skip the Body
            // slot because GenerateBody already filled it.
            for (int i = 0; i < objectMeshId.Length; i++)
            {
                SetupObjectPartModel(avatar, (AvatarObjectPart)i, objectMeshId[i], modelType, weaponCategory);
            }
            for (int i = 0; i < objectTextureId.Length; i++)
            {
                // The mesh id is passed along with the texture id, because texture paths are
                // formatted from both and an unequipped mesh id ends the texture step.
                SetObjectPartTexture((AvatarObjectPart)i, objectMeshId[i], objectTextureId[i], modelType, weaponCategory);
            }
        }
        catch (Exception e)
        {
            // A failure in one part stops the remaining parts. The exception is logged and not
            // rethrown, so Generate goes on with what was built.
            Debug.LogError("AvatarInformation#GenerateObjects fail e=" + e + "\n" + this);
        }
    }

    /// <summary>
    /// 部品アバターの外装を取得遅延型
    /// </summary>
    private IEnumerator GenerateObjectsAsync(GameObject avatar, Action callBack, bool isModal)
    {
        // Same two phases as GenerateObjects, with each part awaited before the next starts.
        // callBack fires only after the last texture step reports back.
        GetMonoBehaviour();

        //非同期
        //SetObjectPartTextureの方を先に処理すると、プレハブの初期状態がキャッシュされそれに上書きしてしまい思った通りにならない。
        for (int i = 0; i < objectMeshId.Length; i++)
        {
            bool isEnd = false;
            mb.StartCoroutine(SetupObjectPartModelAsync(avatar, (AvatarObjectPart)i, objectMeshId[i], modelType, weaponCategory,
                () =>
                {
                    isEnd = true;
                }, isModal));
            while (!isEnd)
            {
                yield return null;
            }
        }

        // The bool from the texture callback is ignored; false (part skipped) and true (part
        // processed) both just end the wait.
        for (int i = 0; i < objectTextureId.Length; i++)
        {
            bool isEnd = false;

            mb.StartCoroutine(SetObjectPartTextureASync((AvatarObjectPart)i, objectMeshId[i], objectTextureId[i], modelType, weaponCategory,
                (bool obj) => {isEnd = true; }, isModal));

            while (!isEnd)
            {
                yield return null;
            }
        }

        callBack();
    }

    /// <summary>
    /// 部品アバターの外装を取得遅延型
    /// </summary>
    private IEnumerator GenerateObjectsAsync(GameObject avatar, Action callBack)
    {
        // Overload with isModal fixed to true.
        GetMonoBehaviour();
        yield return mb.StartCoroutine(GenerateObjectsAsync(avatar, callBack, true));
    }

    /// <summary>
    /// 部品テクスチャを外装者に設定
    /// </summary>
    /// <param name="objectPart">設定部品</param>
    /// <param name="textureId">テクスチャNo</param>
    private static void SetObjectPartTexture(AvatarObjectPart objectPart, int meshId, int textureId, AvatarModelType modelType, WeaponCategory weaponCategory)
    {
        // Body textures are applied to the merged pack through SetBodyPartTexture, so the Body
        // slot never takes object textures here.
        if (objectPart == AvatarObjectPart.Body)
        {
            return;
        }

        int index = (int)objectPart;
        // Reads the static objects array, so the part must already be instantiated by
        // SetupObjectPartModel. A null slot (unequipped or failed load) is skipped silently.
        GameObject obj = objects[index];
        if (obj == null)
        {
            return;
        }

        // The part's identifier prefix selects which materials receive textures, and its format
        // string builds the texture paths.
        string materialNamePrefix = objectPart.GetAvatarIdnt();
        string format = objectPart.GetAvatarTextureName();

        // isPacked is false: a separate object part should carry only materials with its own
        // prefix, so any other material name raises an assertion.
        SetPartTexture(obj, materialNamePrefix, format, meshId, textureId, modelType, weaponCategory,false);
    }

    /// <summary>
    /// 部品テクスチャを外装者に設定遅延型
    /// </summary>
    /// <param name="objectPart">設定部品</param>
    /// <param name="textureId">テクスチャNo</param>
    private static IEnumerator SetObjectPartTextureASync(AvatarObjectPart objectPart, int meshId, int textureId, AvatarModelType modelType, WeaponCategory weaponCategory, Action<bool> callBack, bool isModal)
    {
        // Every early exit still calls callBack(false), because GenerateObjectsAsync waits for
        // that call before moving on.
        if (objectPart == AvatarObjectPart.Body)
        {
            callBack(false);
            yield break;
        }

        int index = (int)objectPart;
        GameObject obj = objects[index];
        if (obj == null)
        {
            callBack(false);
            yield break;
        }

        string materialNamePrefix = objectPart.GetAvatarIdnt();
        string format = objectPart.GetAvatarTextureName();

        // Hands off to SetPartTextureASync, which reports true once all slots have been loaded.
        yield return GetStaticMonoBehaviour().StartCoroutine(SetPartTextureASync(obj, materialNamePrefix, format, meshId, textureId, modelType, weaponCategory, false, callBack, isModal));
    }

    /// <summary>
    /// 部品テクスチャを外装者に設定遅延型
    /// </summary>
    /// <param name="objectPart">設定部品</param>
    /// <param name="textureId">テクスチャNo</param>
    private static IEnumerator SetObjectPartTextureASync(AvatarObjectPart objectPart, int meshId, int textureId, AvatarModelType modelType, WeaponCategory weaponCategory, Action<bool> callBack)
    {
        yield return GetStaticMonoBehaviour().StartCoroutine(SetObjectPartTextureASync(objectPart, meshId, textureId, modelType, weaponCategory, callBack, true));
    }

    /// <summary>
    /// 部品のテクスチャを設定
    /// </summary>
    /// <param name="obj">設定オブジェクト</param>
    /// <param name="materialNamePrefix">マテリアル名</param>
    /// <param name="format">ファイルパス書式</param>
    /// <param name="textureId">テクスチャNo</param>
    /// <param name="isPacked">圧縮有無</param>
    private static void SetPartTexture(GameObject obj, string materialNamePrefix, string format, int meshId, int textureId, AvatarModelType modelType, WeaponCategory weaponCategory, bool isPacked)
    {
        try
        {
            // An unequipped part has no mesh to texture, so the method returns before any path is
            // built.
            if (meshId == AvatarDefinition.UNEQUIPPED_ID)
            {
                return;
            }

            // The format arguments are {0} model type number, {1} mesh id, {2} texture id, {3}
            // weapon label and {4} suffix. Normal and illumination maps always use texture id 0.
            // With mesh 4 and texture 2, the main texture uses 4 and 2, while the other maps use 4
            // and 0 plus their suffix.
            string texPath = string.Format(format, (int)modelType, meshId, textureId, weaponCategory.GetLabel(), "");
            string normalPath = string.Format(format, (int)modelType, meshId, 0, weaponCategory.GetLabel(), "_normal");
            string illuminPath = string.Format(format, (int)modelType, meshId, 0, weaponCategory.GetLabel(), "_illumin");

            // Shader property names, in the same order as columns 1 to 3 of each textureSlots row.
            string[] slotName = { "_MainTex", "_BumpMap", "_Illum" };

            // Each row holds a name marker, then the main, normal and illumination paths; null
            // means that property is left alone. Rows are tried in order, and the first row whose
            // marker appears in the material name wins. The last row has no marker and matches any
            // material, setting only the main texture.
            string[][] textureSlots ={
                                  new string[] {  "_xbumpx_",texPath, normalPath, null },//NormalMap
                                  new string[] {  "_xilluminx_",texPath, null, illuminPath },//Illum
                                  new string[] {  "_xilluminbumpx_",texPath, normalPath, illuminPath },//IllumBump
                                  new string[] {  null, texPath,null,null },//メインテクスチャだけ
                              };

            bool isFound = false;
            SkinnedMeshRenderer[] renderers = obj.GetComponentsInChildren<SkinnedMeshRenderer>(true);
            foreach (SkinnedMeshRenderer renderer in renderers)
            {
                Material[] materials = renderer.materials;
                foreach (var mat in materials)
                {
                    // Only materials whose names begin with the part prefix are textured. With
                    // isPacked true, the merged body carries materials of every body part, so
                    // other prefixes are expected and skipped without an assertion.
                    if (!mat.name.StartsWith(materialNamePrefix))
                    {
                        if (!isPacked)
                        {
                            Debug.LogAssertion("パーツ[" + obj.name + "]に不明なマテリアル[" + mat.name + "]がある。");
                        }
                        continue;
                    }

                    // Set as soon as one material matches the prefix, even if no texture ends up
                    // changing.
                    isFound = true;
                    foreach (var textureSlot in textureSlots)
                    {
                        //検索条件マーカーがあれば、一致しないマテリアル名はスキップ
                        if (textureSlot[0] != null && !mat.name.Contains(textureSlot[0]))
                        {
                            continue;
                        }

                        for (int i = 0; i < slotName.Length; i++)
                        {
                            string slot = slotName[i];
                            string texturePath = textureSlot[i + 1];
                            if (texturePath == null)
                            {
                                continue;
                            }
                            // A missing shader property is reported and only that slot is skipped;
                            // the rest of the row still applies.
                            if (!mat.HasProperty(slot))
                            {
                                Debug.LogAssertion("パーツ[" + obj.name + "]のマテリアル[" + mat.name + "]にはプロパティ[" + slot + "]がありません。");
                                continue;
                            }

                            //今、設定されているテクスチャと同じなら何もしない
                            Texture tx = mat.GetTexture(slot);
                            // Skips the load when the current texture's name equals the last
                            // segment of the path, e.g. a path ending /tex_04_02 with a texture
                            // named tex_04_02.
                            if (tx != null && texturePath.EndsWith("/" + tx.name))
                            {
                                continue;
                            }

                            // Synchronous Resources.Load. A missing texture is assigned as null
                            // after the assertion, which clears that property instead of keeping
                            // the old texture.
                            tx = LoadResource<Texture>(texturePath, false);
                            if (tx == null)
                            {
                                Debug.LogAssertion("AvatarInformation#SetPartTexture テクスチャがないので無視します. model=" + modelType + " materialNamePrefix=" + materialNamePrefix + " meshId=" + meshId + " textureId=" + textureId);
                            }

                            mat.SetTexture(slot, tx);
                        }
                        // Only the first matching row is applied to each material.
                        break;
                    }
                }
            }

            // Logged when no material on any renderer had the prefix, meaning the part received no
            // textures at all.
            if (!isFound)
            {
                Debug.LogAssertion("パーツ[" + obj.name + "]には対象となる[" + materialNamePrefix + "]で始まるマテリアルがありません。");
            }
        }
        catch (Exception e)
        {
            Debug.LogError("AvatarInformation#SetPartTexture fail. model=" + modelType + " material=" + materialNamePrefix + " id=" + textureId + " e=" + e);
            // Rethrows after logging, so the caller's catch (GenerateObjects or GenerateBody)
            // decides how much of the avatar is kept.
            throw;
        }
    }

    /// <summary>
    /// 部品のテクスチャを設定遅延型
    /// </summary>
    /// <param name="obj">設定オブジェクト</param>
    /// <param name="materialNamePrefix">マテリアル名</param>
    /// <param name="format">ファイルパス書式</param>
    /// <param name="textureId">テクスチャNo</param>
    /// <param name="isPacked">圧縮有無</param>
    private static IEnumerator SetPartTextureASync(GameObject obj, string materialNamePrefix, string format, int meshId, int textureId, AvatarModelType modelType, WeaponCategory weaponCategory, bool isPacked, Action<bool> callback, bool isModal)
    {
        // Same selection rules as SetPartTexture, but each texture is fetched through
        // LoadAssetStatic and awaited in turn. callback(false) here means nothing was attempted.
        if (meshId == AvatarDefinition.UNEQUIPPED_ID)
        {
            callback(false);
            yield break;
        }

        string texPath = string.Format(format, (int)modelType, meshId, textureId, weaponCategory.GetLabel(), "");
        string normalPath = string.Format(format, (int)modelType, meshId, 0, weaponCategory.GetLabel(), "_normal");
        string illuminPath = string.Format(format, (int)modelType, meshId, 0, weaponCategory.GetLabel(), "_illumin");

        string[] slotName = { "_MainTex", "_BumpMap", "_Illum" };

        string[][] textureSlots ={
                                  new string[] {  "_xbumpx_",texPath, normalPath, null },//NormalMap
                                  new string[] {  "_xilluminx_",texPath, null, illuminPath },//Illum
                                  new string[] {  "_xilluminbumpx_",texPath, normalPath, illuminPath },//IllumBump
                                  new string[] {  null, texPath,null,null },//メインテクスチャだけ
                              };

        bool isFound = false;
        SkinnedMeshRenderer[] renderers = obj.GetComponentsInChildren<SkinnedMeshRenderer>(true);
        foreach (SkinnedMeshRenderer renderer in renderers)
        {
            Material[] materials = renderer.materials;
            foreach (var mat in materials)
            {
                if (!mat.name.StartsWith(materialNamePrefix))
                {
                    if (!isPacked)
                    {
                        Debug.LogAssertion("パーツ[" + obj.name + "]に不明なマテリアル[" + mat.name + "]がある。");
                    }
                    continue;
                }

                isFound = true;
                foreach (var textureSlot in textureSlots)
                {
                    //検索条件マーカーがあれば、一致しないマテリアル名はスキップ
                    if (textureSlot[0] != null && !mat.name.Contains(textureSlot[0]))
                    {
                        continue;
                    }

                    for (int i = 0; i < slotName.Length; i++)
                    {
                        string slot = slotName[i];
                        string texturePath = textureSlot[i + 1];
                        if (texturePath == null)
                        {
                            continue;
                        }
                        if (!mat.HasProperty(slot))
                        {
                            Debug.LogAssertion("パーツ[" + obj.name + "]のマテリアル[" + mat.name + "]にはプロパティ[" + slot + "]がありません。");
                            continue;
                        }

                        //今、設定されているテクスチャと同じなら何もしない
                        Texture tx = mat.GetTexture(slot);
                        if (tx != null && texturePath.EndsWith("/" + tx.name))
                        {
                            continue;
                        }

                        // The loaded texture is applied inside the load callback to this
                        // iteration's mat and slot. The loop waits for isEnd, so slots load
                        // strictly one after another. A missing texture is again set as null.
                        tx = null;
                        bool isInternal = false;
                        bool isEnd = false;
                        GetStaticMonoBehaviour().StartCoroutine(LoadAssetStatic<Texture>(texturePath, isInternal,
                            (_tex) =>
                            {
                                tx = _tex;
                                if (tx == null)
                                {
                                    Debug.LogAssertion("AvatarInformation#SetPartTexture テクスチャがないので無視します. model=" + modelType + " materialNamePrefix=" + materialNamePrefix + " meshId=" + meshId + " textureId=" + textureId);
                                }

                                mat.SetTexture(slot, tx);
                                isEnd = true;

                            },
                            isModal));
                        while (!isEnd){ yield return null; }
                    }
                    break;
                }
            }
        }

        if (!isFound)
        {
            Debug.LogAssertion("パーツ[" + obj.name + "]には対象となる[" + materialNamePrefix + "]で始まるマテリアルがありません。");
        }

        // true only means the part was processed; missing textures or materials show up as
        // assertions, not in this flag.
        callback(true);
    }

    /// <summary>
    /// 部品のテクスチャを設定
    /// </summary>
    /// <param name="obj">設定オブジェクト</param>
    /// <param name="materialNamePrefix">マテリアル名</param>
    /// <param name="format">ファイルパス書式</param>
    /// <param name="textureId">テクスチャNo</param>
    /// <param name="isPacked">圧縮有無</param>
    private static IEnumerator SetPartTextureASync(GameObject obj, string materialNamePrefix, string format, int meshId, int textureId, AvatarModelType modelType, WeaponCategory weaponCategory, bool isPacked, Action<bool> callback)
    {
        yield return GetStaticMonoBehaviour().StartCoroutine(SetPartTextureASync(obj, materialNamePrefix, format, meshId, textureId, modelType, weaponCategory, isPacked, callback, true));
    }

    /// <summary>
    /// オブジェクトパーツを指定の場所に設定する。
    /// </summary>
    /// <param name="objectPart"></param>
    /// <param name="meshId"></param>
    /// <param name="modelType"></param>
    /// <param name="weaponCategory"></param>
    private static void SetupObjectPartModel(GameObject avatar, AvatarObjectPart objectPart, int meshId, AvatarModelType modelType, WeaponCategory weaponCategory)
    {
        int objIndex = (int)objectPart;
        // The Body slot is filled by GenerateBody, not here.
        if (objectPart == AvatarObjectPart.Body)
        {
            return;
        }

        // Any object already in this slot is detached and destroyed before the new one is made.
        // With the fresh array from Generate the slot is empty, so this matters only when the same
        // array is reused.
        if (objects[objIndex] != null)
        {
            objects[objIndex].transform.parent = null;
            Object.Destroy(objects[objIndex]);
            objects[objIndex] = null;
        }

        if (meshId == AvatarDefinition.UNEQUIPPED_ID)
        {
            return;
        }

        // Mesh path arguments are {0} model type number, {1} mesh id, {2} fixed 0 and {3} weapon
        // label.
        string meshPath = string.Format(objectPart.GetAvatarMeshName(), (int)modelType, meshId, 0, weaponCategory.GetLabel());
        GameObject parts = LoadResource<GameObject>(meshPath, false);
        if (parts == null)
        {
            Debug.LogAssertion("AvatarInformation#SetupObjectPartModel パーツがないので無視します. model=" + modelType + " part=" + objectPart + " id=" + meshId + " weaponCategory=" + weaponCategory);
            return;
        }

        // Instantiated without a parent. If the part is an attachment, a FollowObject component
        // follows the avatar joint instead of being parented to it.
        objects[objIndex] = Object.Instantiate(parts) as GameObject;

        // 部品の取り付けオフセット設定
        if (objectPart.GetAvatarAttach())
        {
            // The joint is found by name: the root bone name of the part's first skinned renderer
            // is looked up under the avatar's joint root. A null result is logged and still
            // assigned as the follow target.
            SkinnedMeshRenderer parent = objects[objIndex].GetComponentInChildren<SkinnedMeshRenderer>();
            string parentJoint = parent.rootBone.name;
            Transform parentTarget = GetJoint(avatar, parentJoint, false);
            if (parentTarget == null)
            {
                Debug.LogAssertion("in attach target=[" + parentJoint + "] from=[" + objects[objIndex].name + "]");
            }

            FollowObject fo = objects[objIndex].GetSetComponent<FollowObject>();
            fo.target = parentTarget;
        }
    }

    /// <summary>
    /// オブジェクトパーツを指定の場所に設定する遅延型
    /// </summary>
    /// <param name="objectPart"></param>
    /// <param name="meshId"></param>
    /// <param name="modelType"></param>
    /// <param name="weaponCategory"></param>
    private static IEnumerator SetupObjectPartModelAsync(GameObject avatar, AvatarObjectPart objectPart, int meshId, AvatarModelType modelType, WeaponCategory weaponCategory, Action callBack, bool isModal)
    {
        // Same flow as SetupObjectPartModel, but the prefab is loaded through LoadAssetStatic and
        // awaited. callBack is called on each normal exit, including the skip and not-found paths.
        int objIndex = (int)objectPart;
        if (objectPart == AvatarObjectPart.Body)
        {
            callBack();
            yield break;
        }

        if (objects[objIndex] != null)
        {
            objects[objIndex].transform.parent = null;
            Object.Destroy(objects[objIndex]);
            objects[objIndex] = null;
        }

        if (meshId == AvatarDefinition.UNEQUIPPED_ID)
        {
            callBack();
            yield break;
        }

        string meshPath = string.Format(objectPart.GetAvatarMeshName(), (int)modelType, meshId, 0, weaponCategory.GetLabel());
        GameObject parts = null;
        bool isEnd = false;
        bool isInternal = false;

        GetStaticMonoBehaviour().StartCoroutine(LoadAssetStatic<GameObject>(meshPath, isInternal,
            (_obj) =>
            {
                parts = _obj;
                isEnd = true;
            },
            isModal));
        while (!isEnd)
        {
            yield return null;
        }

        if (parts == null)
        {
            Debug.LogAssertion("AvatarInformation#SetupObjectPartModel パーツがないので無視します. model=" + modelType + " part=" + objectPart + " id=" + meshId + " weaponCategory=" + weaponCategory);
            callBack();
            yield break;
        }

        // Instantiated at the avatar's position rather than the origin.
        objects[objIndex] = Object.Instantiate(parts, avatar.transform.position, Quaternion.identity) as GameObject;
        if (objectPart.GetAvatarAttach())
        {
            SkinnedMeshRenderer parent = objects[objIndex].GetComponentInChildren<SkinnedMeshRenderer>();
            Transform parentTarget = null;
            // Unlike the synchronous version, this tolerates a part with no skinned renderer or no
            // root bone. parentJoint then stays null, and GetJoint returns the avatar's joint root
            // itself.
            if (parent != null)
            {
                parentTarget = parent.rootBone;
            }
            string parentJoint = null;
            if (parentTarget != null)
            {
                parentJoint = parentTarget.name;
            }
            Transform AvatarJointTarget = GetJoint(avatar, parentJoint, false);
            if (AvatarJointTarget == null)
            {
                Debug.LogAssertion("in attach target=[" + parentJoint + "] from=[" + objects[objIndex].name + "]");
            }

            FollowObject fo = objects[objIndex].GetSetComponent<FollowObject>();
            fo.target = AvatarJointTarget;
        }
        callBack();
    }

    /// <summary>
    /// オブジェクトパーツを指定の場所に設定する遅延型
    /// </summary>
    private static IEnumerator SetupObjectPartModelAsync(GameObject avatar, AvatarObjectPart objectPart, int meshId, AvatarModelType modelType, WeaponCategory weaponCategory, Action callBack)
    {
        yield return GetStaticMonoBehaviour().StartCoroutine(SetupObjectPartModelAsync(avatar, objectPart, meshId, modelType, weaponCategory, callBack, true));
    }

    #endregion

    #region 素体作成

    /// <summary>
    /// 素体作成
    /// </summary>
    /// <returns>素体オブジェクト</returns>
    private GameObject GenerateBody()
    {
        GameObject avatar = null;

        try
        {
            // The body prefab path is the model type's resource name formatted with the model type
            // number.
            string path = string.Format(modelType.GetAvatarResourceName(), (int)modelType);
            GameObject prefab = LoadResource<GameObject>(path, false);
            if (prefab == null)
            {
                // A missing prefab is reported through FatalError.LogicError. Any exception from
                // the steps that follow is caught below, where the half-built avatar is destroyed.
                FatalError.LogicError(ErrorCode.AvatarSystem_Generate,null, "not found prefab path=[" + path + "]");
            }

            avatar = Object.Instantiate(prefab) as GameObject;

            // Collects the skinned renderers of the visible body parts. SetupBodyPartModel adds to
            // this list and MergeMesh consumes it.
            List<SkinnedMeshRenderer> parts = new List<SkinnedMeshRenderer>();
            for (int i = 0; i < bodyMeshId.Length; i++)
            {
                AvatarMeshPart meshPart = (AvatarMeshPart)i;
                SetupBodyPartModel(avatar, meshPart, bodyMeshId[i], modelType, weaponCategory, displayOffParts, ref parts);
            }

            // MergeMesh returns the avatar's renderer named BODY_NAME after combining. When there
            // is none it returns null, and no body textures are set.
            SkinnedMeshRenderer pack = MergeMesh(avatar, parts);
            if (pack != null)
            {
                // Textures are applied per texture part. Each texture part looks up its mesh part,
                // is skipped if that mesh part is hidden, and builds its path from that mesh
                // part's id. For example, a texture part mapped to mesh part 3 uses bodyMeshId[3]
                // with its own bodyTextureId[i].
                for (int i = 0; i < bodyTextureId.Length; i++)
                {
                    AvatarTexturePart texturePart = (AvatarTexturePart)i;
                    AvatarMeshPart textureMesh = texturePart.GetAvatarMesh();
                    if (!CheckDisplayOffParts(displayOffParts, textureMesh))
                    {
                        continue;
                    }
                    SetBodyPartTexture(pack, texturePart, bodyMeshId[(int)textureMesh], bodyTextureId[i], modelType, weaponCategory);
                }
            }

            // Renamed only when every step succeeded.
            avatar.name = AvatarDefinition.AVATAR_ROOT_NAME;
        }
        catch (Exception e)
        {
            Debug.LogError("AvatarInformation#GenerateBody fail e=" + e + "\n" + this);

            // On failure the half-built avatar is destroyed and null is returned.
            if (avatar != null)
            {
                Object.Destroy(avatar.gameObject);
                avatar = null;
            }
        }

        return avatar;
    }

    /// <summary>
    /// 素体作成。遅延型。
    /// </summary>
    /// <returns>素体オブジェクト</returns>
    private IEnumerator GenerateBodyAsync(Action<GameObject> callback, bool isModal)
    {
        MissionController.debugWatch.checkTime("_______GenerateBodyAsync S");
        GameObject avatar = null;

        GetMonoBehaviour();

        {
            //アバタープレハブ取得
            string path = string.Format(modelType.GetAvatarResourceName(), (int)modelType);
            GameObject prefab = null;
            bool isInternal = false;
            // The prefab is loaded through the instance LoadAsset, which runs LoadAssetStatic on
            // mb.
            mb.StartCoroutine(LoadAsset<GameObject>(path, isInternal,
            (_obj) =>
            {
                prefab = _obj;
                if (prefab == null)
                {
                    FatalError.LogicError(ErrorCode.AvatarSystem_Generate, null, "not found prefab path=[" + path + "]");
                }
            },
            isModal));

            // The wait ends only when a non-null prefab arrives; a null result goes to
            // FatalError.LogicError inside the callback instead.
            while (prefab == null)
            {
                yield return 0;
            }

            MissionController.debugWatch.checkTime("_______GenerateBodyAsync Pre");

            //親子構造を崩す。親からなるべく離す。
            avatar = Object.Instantiate(prefab, init_pos, Quaternion.identity) as GameObject;

            MissionController.debugWatch.checkTime("_______GenerateBodyAsync Ins");

            // Static list that SetupBodyPartModelAsync fills with the visible renderers. It must
            // exist before the part coroutines run, and it is set back to null after the callback.
            parts_async = new List<SkinnedMeshRenderer>();
            // Parts are built one at a time in array order, which is also the order MergeMesh uses
            // for submeshes and materials.
            for (int i = 0; i < bodyMeshId.Length; i++)
            {
                AvatarMeshPart meshPart = (AvatarMeshPart)i;

                //非同期
                bool isEnd = false;
                mb.StartCoroutine(SetupBodyPartModelAsync(avatar, meshPart, bodyMeshId[i], modelType, weaponCategory, displayOffParts,
                    (bool res) =>
                    {
                        isEnd = true;
                    },
                    isModal));

                while (!isEnd)
                {
                    yield return 0;
                }
            }

            // Parts are merged only after every body part coroutine has reported back.
            SkinnedMeshRenderer pack = MergeMesh(avatar, parts_async);

            MissionController.debugWatch.checkTime("_______GenerateBodyAsync Mesh");

            // Same texture-part to mesh-part mapping and hide check as GenerateBody, with each
            // texture awaited before the next.
            if (pack != null)
            {
                for (int i = 0; i < bodyTextureId.Length; i++)
                {
                    AvatarTexturePart texturePart = (AvatarTexturePart)i;
                    AvatarMeshPart textureMesh = texturePart.GetAvatarMesh();
                    if (!CheckDisplayOffParts(displayOffParts, textureMesh))
                    {
                        continue;
                    }

                    //非同期
                    bool isEnd = false;
                    mb.StartCoroutine(SetBodyPartTextureASync(pack, texturePart, bodyMeshId[(int)textureMesh], bodyTextureId[i], modelType, weaponCategory,
                        (bool obj) =>
                        {
                            isEnd = true;
                        },
                        isModal));

                    while (!isEnd)
                    {
                        yield return null;
                    }
                }

            }

            avatar.name = AvatarDefinition.AVATAR_ROOT_NAME;

            // Reached only when every step completed; an exception ends the coroutine before this
            // call.
            callback(avatar);
            parts_async = null;
        }
        MissionController.debugWatch.checkTime("_______GenerateBodyAsync E");
    }

    /// <summary>
    /// 素体作成。遅延型。
    /// </summary>
    /// <returns>素体オブジェクト</returns>
    private IEnumerator GenerateBodyAsync(Action<GameObject> callback)
    {
        GetMonoBehaviour();
        yield return mb.StartCoroutine(GenerateBodyAsync(callback,true));
    }

    /// <summary>
    /// 素体部品にテクスチャを貼る
    /// </summary>
    /// <param name="pack">素体</param>
    /// <param name="texturePart">テクスチャ対象部品</param>
    /// <param name="meshId">メッシュID</param>
    /// <param name="textureId">テクスチャID</param>
    private static void SetBodyPartTexture(SkinnedMeshRenderer pack, AvatarTexturePart texturePart, int meshId, int textureId, AvatarModelType modelType, WeaponCategory weaponCategory)
    {
        // Body textures are applied to the merged pack's object with isPacked true, matching
        // materials by this texture part's prefix.
        string materialNamePrefix = texturePart.GetAvatarIdnt();
        string format = texturePart.GetAvatarTextureName();

        SetPartTexture(pack.gameObject, materialNamePrefix, format, meshId, textureId, modelType, weaponCategory, true);
    }

    /// <summary>
    /// 素体部品にテクスチャを貼る遅延型
    /// </summary>
    /// <param name="pack">素体</param>
    /// <param name="texturePart">テクスチャ対象部品</param>
    /// <param name="meshId">メッシュID</param>
    /// <param name="textureId">テクスチャID</param>
    private static IEnumerator SetBodyPartTextureASync(SkinnedMeshRenderer pack, AvatarTexturePart texturePart, int meshId, int textureId, AvatarModelType modelType, WeaponCategory weaponCategory, Action<bool> callBack, bool isModal)
    {
        string materialNamePrefix = texturePart.GetAvatarIdnt();
        string format = texturePart.GetAvatarTextureName();

        yield return GetStaticMonoBehaviour().StartCoroutine(SetPartTextureASync(pack.gameObject, materialNamePrefix, format, meshId, textureId, modelType, weaponCategory, true, callBack, isModal));
    }

    /// <summary>
    /// 素体部品にテクスチャを貼る遅延型
    /// </summary>
    /// <param name="pack">素体</param>
    /// <param name="texturePart">テクスチャ対象部品</param>
    /// <param name="meshId">メッシュID</param>
    /// <param name="textureId">テクスチャID</param>
    private static IEnumerator SetBodyPartTextureASync(SkinnedMeshRenderer pack, AvatarTexturePart texturePart, int meshId, int textureId, AvatarModelType modelType, WeaponCategory weaponCategory, Action<bool> callBack)
    {
        yield return GetStaticMonoBehaviour().StartCoroutine(SetBodyPartTextureASync(pack, texturePart, meshId, textureId, modelType, weaponCategory, callBack, true));
    }

    /// <summary>
    /// 素体部品の作成
    /// </summary>
    /// <param name="avatar">素体オブジェクト</param>
    /// <param name="meshPart">対象パーツ</param>
    /// <param name="meshId">メッシュID</param>
    /// <param name="modelType">モデルタイプ</param>
    /// <param name="weaponCategory">武器カテゴリ</param>
    /// <param name="displayOffParts">部分的に表示OFFにする箇所(メガネ等で髪・耳・目の一部を表示OFF)</param>
    /// <param name="parts">素体ボーン</param>
    private static void SetupBodyPartModel(GameObject avatar, AvatarMeshPart meshPart, int meshId, AvatarModelType modelType, WeaponCategory weaponCategory, AccessoryDisplayOffParts displayOffParts, ref List<SkinnedMeshRenderer> parts)
    {
        try
        {
            // An unequipped body part adds nothing: no renderer and no joint offsets.
            if (meshId == AvatarDefinition.UNEQUIPPED_ID)
            {
                return;
            }

            // Mesh path arguments are {0} model type number, {1} mesh id, {2} fixed 0 and {3}
            // weapon label.
            string meshPath = string.Format(meshPart.GetAvatarMeshName(), (int)modelType, meshId, 0, weaponCategory.GetLabel());
            GameObject parent = LoadResource<GameObject>(meshPath, false);
            if (parent == null)
            {
                Debug.LogAssertion("AvatarInformation#SetupBodyPartModel パーツがないので無視します. model=" + modelType + " part=" + meshPart + " id=" + meshId);
                return;
            }

            // The prefab is instantiated as a temporary carrier; only its renderers (when shown)
            // and its joint offsets are used.
            GameObject obj = Object.Instantiate(parent) as GameObject;
            // A hidden part still copies its joint offsets below, but contributes no renderer to
            // the merge.
            if (CheckDisplayOffParts(displayOffParts, meshPart))
            {
                SkinnedMeshRenderer[] renderers = obj.GetComponentsInChildren<SkinnedMeshRenderer>();
                foreach (SkinnedMeshRenderer renderer in renderers)
                {
                    // Each renderer's bones are swapped for the avatar's same-named bones, and
                    // then the renderer is added to parts for MergeMesh.
                    ResetPartModel(avatar, renderer);
                    avatar.SetParent(renderer.gameObject);
                    parts.Add(renderer);
                }
            }
            // Copies the local positions and rotations of this part's attach joints onto the
            // avatar's skeleton.
            SetupBoneOffset(avatar, meshPart, obj);

            // Object.Destroy is deferred to the end of the frame, so the renderers in parts are
            // still readable when GenerateBody merges them in the same frame.
            Object.Destroy(obj);
        }
        catch (Exception e)
        {
            Debug.LogError("AvatarInformation#SetupBodyPartModel fail. model=" + modelType + " part=" + meshPart + " id=" + meshId + " e=" + e);
            // Rethrows after logging, and GenerateBody's catch then destroys the avatar.
            throw;
        }
    }

    /// <summary>
    /// 素体部品の作成遅延型
    /// </summary>
    /// <param name="avatar">素体オブジェクト</param>
    /// <param name="meshPart">対象パーツ</param>
    /// <param name="meshId">メッシュID</param>
    /// <param name="modelType">モデルタイプ</param>
    /// <param name="weaponCategory">武器カテゴリ</param>
    /// <param name="displayOffParts">部分的に表示OFFにする箇所(メガネ等で髪・耳・目の一部を表示OFF)</param>
    private static IEnumerator SetupBodyPartModelAsync(GameObject avatar, AvatarMeshPart meshPart, int meshId, AvatarModelType modelType, WeaponCategory weaponCategory, AccessoryDisplayOffParts displayOffParts)
    {
        // Wrapper that waits for the full version with isModal true and discards its result.
        bool isEnd = false;
        GetStaticMonoBehaviour().StartCoroutine(
        SetupBodyPartModelAsync(avatar, meshPart, meshId, modelType, weaponCategory, displayOffParts,
        (bool res) =>
        {
            isEnd = true;
        },
        true));

        while (!isEnd)
        {
            yield return null;
        }
    }

    /// <summary>
    /// 素体部品の作成遅延型
    /// </summary>
    /// <param name="avatar">素体オブジェクト</param>
    /// <param name="meshPart">対象パーツ</param>
    /// <param name="meshId">メッシュID</param>
    /// <param name="modelType">モデルタイプ</param>
    /// <param name="weaponCategory">武器カテゴリ</param>
    /// <param name="displayOffParts">部分的に表示OFFにする箇所(メガネ等で髪・耳・目の一部を表示OFF)</param>
    private static IEnumerator SetupBodyPartModelAsync(GameObject avatar, AvatarMeshPart meshPart, int meshId, AvatarModelType modelType, WeaponCategory weaponCategory, AccessoryDisplayOffParts displayOffParts, Action<bool> callback, bool isModal)
    {
        // callback(false) marks a skipped part (unequipped or not found) and true marks a
        // processed one; GenerateBodyAsync only waits for either. Renderers go to the static
        // parts_async list, so GenerateBodyAsync must create that list first.
        if (meshId == AvatarDefinition.UNEQUIPPED_ID)
        {
            callback(false);
            yield break;
        }

        string meshPath = string.Format(meshPart.GetAvatarMeshName(), (int)modelType, meshId, 0, weaponCategory.GetLabel());
        GameObject parent = null;
        bool isInternal = false;
        bool isEnd = false;
        GetStaticMonoBehaviour().StartCoroutine(LoadAssetStatic<GameObject>(meshPath, isInternal,
            (_obj) =>
            {
                parent = _obj;
                isEnd = true;
            },
            isModal));
        while (!isEnd)
        {
            yield return null;
        }

        if (parent == null)
        {
            Debug.LogAssertion("AvatarInformation#SetupBodyPartModel パーツがないので無視します. model=" + modelType + " part=" + meshPart + " id=" + meshId);
            callback(false);
            yield break;
        }

        // Instantiated at init_pos like the async body. The instance is destroyed once its
        // renderers are bound and listed in parts_async.
        GameObject obj = Object.Instantiate(parent, init_pos, Quaternion.identity) as GameObject;
        if (CheckDisplayOffParts(displayOffParts, meshPart))
        {
            SkinnedMeshRenderer[] renderers = obj.GetComponentsInChildren<SkinnedMeshRenderer>();
            foreach (SkinnedMeshRenderer renderer in renderers)
            {
                ResetPartModel(avatar, renderer);
                avatar.SetParent(renderer.gameObject);
                parts_async.Add(renderer);
            }
        }
        SetupBoneOffset(avatar, meshPart, obj);

        Object.Destroy(obj);

        callback(true);
    }

    /// <summary>
    /// 素体部品の作成遅延型
    /// </summary>
    private static IEnumerator SetupBodyPartModelAsync(GameObject avatar, AvatarMeshPart meshPart, int meshId, AvatarModelType modelType, WeaponCategory weaponCategory, AccessoryDisplayOffParts displayOffParts, Action<bool> callback)
    {
        yield return GetStaticMonoBehaviour().StartCoroutine(SetupBodyPartModelAsync(avatar, meshPart, meshId, modelType, weaponCategory, displayOffParts, callback, true));
    }

    /// <summary>
    /// 素体部品のオフセット情報を取得
    /// </summary>
    /// <param name="displayOffParts">オフセットデータ情報</param>
    /// <param name="meshPart">対象メッシュ部品</param>
    /// <returns>表示する＝true</returns>
    private static bool CheckDisplayOffParts(AccessoryDisplayOffParts displayOffParts, AvatarMeshPart meshPart)
    {
        // true means the mesh part is shown. A flag value of 0 shows everything; otherwise bit 1
        // << meshPart in GetIntValue's result hides the part. For example, mesh part 2 tests bit
        // 4: a value of 6 has that bit set, so the part is hidden, while 3 leaves it shown.
        return (int)displayOffParts == 0 || (displayOffParts.GetIntValue() & (1 << (int)meshPart)) == 0;
    }

    /// <summary>
    /// モデル、テクスチャ適用後の素体パーツからパック素体を生成
    /// </summary>
    /// <param name="avatar">素体オブジェクト</param>
    /// <param name="renderers">パーツレンダラー</param>
    /// <returns>素体</returns>
    private static SkinnedMeshRenderer MergeMesh(GameObject avatar, List<SkinnedMeshRenderer> renderers)
    {
        // The merge target is the avatar's own renderer named BODY_NAME, looked up before the list
        // is checked.
        SkinnedMeshRenderer pack = avatar.SearchComponentInChildren<SkinnedMeshRenderer>(AvatarDefinition.BODY_NAME);

        List<CombineInstance> combineInstances = new List<CombineInstance>();
        List<Material> materials = new List<Material>();
        List<Transform> bones = new List<Transform>();
        // A null list means no part renderers were collected, and the body renderer is left as it
        // is.
        if (renderers == null)
        {
            Debug.LogAssertion("MergeMesh nothing root");
            return null;
        }
        // Each submesh becomes one CombineInstance, and the renderer's materials and bones are
        // appended alongside. Material i of the result lines up with submesh i when each renderer
        // has one material per submesh. Bones are appended once per submesh, in the same order as
        // the combine instances.
        foreach (SkinnedMeshRenderer renderer in renderers)
        {
            materials.AddRange(renderer.materials);
            for (int i = 0; i < renderer.sharedMesh.subMeshCount; i++)
            {
                CombineInstance ci = new CombineInstance();
                ci.mesh = renderer.sharedMesh;
                ci.subMeshIndex = i;
                combineInstances.Add(ci);
                bones.AddRange(renderer.bones);
            }
            // Part renderers are destroyed once their data has been copied. The body renderer
            // itself is kept and receives the merged mesh.
            if (renderer != pack)
            {
                Object.Destroy(renderer.gameObject);
                renderer.transform.parent = null;
            }
        }
        if (pack != null)
        {
            // CombineMeshes writes into a new Mesh assigned first, not into the mesh the renderer
            // had. mergeSubMeshes false keeps one submesh per instance, and useMatrices false
            // ignores the instances' transforms.
            pack.sharedMesh = new Mesh();
            pack.sharedMesh.CombineMeshes(combineInstances.ToArray(), false, false);
            pack.bones = bones.ToArray();

            pack.materials = materials.ToArray();
            pack.name = AvatarDefinition.COMBINE_MESH_NAME;
        }
        else
        {
            Debug.LogAssertion("MergeMesh nothing root");
        }

        return pack;
    }

    /// <summary>
    /// 素体部品のオフセット情報を設定
    /// </summary>
    /// <param name="avatar">素体オブジェクト</param>
    /// <param name="meshPart">対象メッシュ部品</param>
    /// <param name="partObj">対象素体部品オブジェクト</param>
    private static void SetupBoneOffset(GameObject avatar, AvatarMeshPart meshPart, GameObject partObj)
    {
        // Goes through every AccessoryAttachPoint except NONE and LimitValue and handles those
        // whose mesh part is meshPart. The point's label serves as the joint name in both
        // hierarchies.
        foreach (AccessoryAttachPoint joint in Enum.GetValues(typeof(AccessoryAttachPoint)))
        {
            if (joint == AccessoryAttachPoint.NONE || joint == AccessoryAttachPoint.LimitValue)
            {
                continue;
            }

            AvatarMeshPart mesh = joint.GetAvatarMesh();
            if (meshPart != mesh)
            {
                continue;
            }

            string jointName = joint.GetLabel();

            // Lookups pass isNoErrorLog true, so a missing joint produces only the assertion below
            // and that point is skipped.
            Transform partTarget = GetJoint(partObj, jointName, true);
            if (partTarget == null)
            {
                Debug.LogAssertion("SetupBoneOffset not found [" + jointName + "] in " + partObj.name);
                continue;
            }

            Transform avtTarget = GetJoint(avatar, jointName, true);
            if (avtTarget == null)
            {
                Debug.LogAssertion("SetupBoneOffset not found [" + jointName + "] in " + avatar.name);
                continue;
            }

            // Only local position and rotation are copied, not scale, so the avatar joint takes
            // the placement the part prefab gives it relative to its parent.
            avtTarget.transform.localPosition = partTarget.transform.localPosition;
            avtTarget.transform.localRotation = partTarget.transform.localRotation;
        }
    }

    /// <summary>
    /// 素体部品のボーンをアバターのボーンにバインド
    /// </summary>
    /// <param name="avatar">素体オブジェクト</param>
    /// <param name="part">部品レンダラー</param>
    private static void ResetPartModel(GameObject avatar, SkinnedMeshRenderer part)
    {
        // Builds a new bones array of the same length, mapping each bone by name to the avatar's
        // skeleton under its joint root. A missing name leaves a null entry after the assertion,
        // which keeps the indices aligned with the mesh's bone weights.
        Transform[] bones = new Transform[part.bones.Length];
        for (int i = 0; i < part.bones.Length; i++)
        {
            string boneName = part.bones[i].name;
            Transform bone = GetJoint(avatar, boneName, false);
            if (bone == null)
            {
                Debug.LogAssertion("in " + part.name);
            }
            bones[i] = bone;
        }
        part.bones = bones;

        // The root bone is remapped the same way.
        string rootName = part.rootBone.name;
        Transform root = GetJoint(avatar, rootName, false);
        if (root == null)
        {
            Debug.LogAssertion("in " + part.name);
        }
        part.rootBone = root;
    }

    #endregion

    internal static Transform GetJoint(GameObject obj, string name, bool isNoErrorLog)
    {
        // Returns null for a null object without logging.
        if (obj == null)
        {
            return null;
        }

        // Every lookup goes through the child named JOINT_ROOT_NAME, so bones outside it cannot be
        // found.
        GameObject joint = obj.SearchGameObjectInChildren(AvatarDefinition.JOINT_ROOT_NAME, 1);
        if (joint == null)
        {
            if (!isNoErrorLog)
            {
                // The error names the parent when there is one, otherwise the object itself.
                GameObject owner = obj.transform.parent != null ? obj.transform.parent.gameObject : obj.gameObject;
                Debug.LogError("骨格ルートの[" + AvatarDefinition.JOINT_ROOT_NAME + "]が見つかりません. obj=" + owner);
            }
            return null;
        }

        // A null name returns the joint root itself; this is what SetupObjectPartModelAsync
        // receives when a part has no root bone.
        if (name == null)
        {
            return joint.transform;
        }

        // Searches below the joint root by name. isNoErrorLog true silences the error, so callers
        // can log their own.
        Transform f = joint.SearchComponentInChildren<Transform>(name);
        if (f == null)
        {
            if (!isNoErrorLog)
            {
                if (obj.transform.parent != null)
                {
                    Debug.LogError("間接が見つかりません. obj=" + obj.transform.parent.gameObject + " joint=" + name);
                }
                else
                {
                    Debug.LogError("間接が見つかりません. obj=" + obj.gameObject + " joint=" + name);
                }
            }
            return null;
        }
        return f;
    }

    /// <summary>
    /// リソースロード
    /// </summary>
    /// <typeparam name="T">リソース型</typeparam>
    /// <param name="name">リソースパス</param>
    /// <param name="isCheck">存在確認するだけならtrue</param>
    /// <returns>リソース</returns>
    private static T LoadResource<T>(string name, bool isCheck) where T : class
    {
        // Resource names are relative to ALIAS_NAME_MODELS_EXTERNAL, so a name "x/y" loads
        // "<alias>/x/y".
        string path = AvatarDefinition.ALIAS_NAME_MODELS_EXTERNAL + "/" + name;

        // Because of the as-cast, an asset of the wrong type also comes back as null. isCheck true
        // skips the error log for a null result.
        T res = Resources.Load(path) as T;
        if (res == null && !isCheck)
        {
            Debug.LogError("AvatarInformation#LoadResource 指定ファイルが見つかりません。path=" + path + " type=" + typeof(T));
        }

        return res;
    }

    /// <summary>
    /// アニメーションコントローラー取得
    /// </summary>
    /// <param name="type">アニメーションコントローラー種別</param>
    /// <param name="modelType">モデルタイプ</param>
    /// <param name="weaponCategory">武器カテゴリ</param>
    /// <returns>アニメーションコントローラー</returns>
    private static RuntimeAnimatorController LoadController(AvatarControllerType type, AvatarModelType modelType, WeaponCategory weaponCategory)
    {
        try
        {
            // Synchronous version with an empty extra parameter. Any exception is logged and null
            // is returned.
            string path = MakeControllerPath(type, modelType, weaponCategory, "");

            RuntimeAnimatorController res = LoadResource<RuntimeAnimatorController>(path, false);

            return res;
        }
        catch (Exception e)
        {
            Debug.LogError("AvatarInformation#LoadController fail. type=" + type + " modelType=" + modelType + " weaponCategory=" + weaponCategory + " e=" + e);
        }

        return null;
    }

    /// <summary>
    /// アニメーションコントローラー取得
    /// </summary>
    /// <param name="type">アニメーションコントローラー種別</param>
    /// <param name="modelType">モデルタイプ</param>
    /// <param name="weaponCategory">武器カテゴリ</param>
    /// <returns>アニメーションコントローラー</returns>
    private static IEnumerator LoadController(AvatarControllerType type, AvatarModelType modelType, WeaponCategory weaponCategory, string exParam, Action<RuntimeAnimatorController> callback, bool isModal)
    {
        string path = MakeControllerPath(type, modelType, weaponCategory, exParam);

        RuntimeAnimatorController controller = null;
        // Raises Application.targetFrameRate to 60 while the controller loads.
        // GlobalDefinition.TARGET_FRAME_RATE_DEFAULT is restored only after a controller arrives.
        Application.targetFrameRate = 60;
        bool isInternal = false;
        //非同期
        Action<RuntimeAnimatorController> delegateOnFinished = (_obj) =>
        {
            // A null load goes to FatalError.LogicError and leaves controller null; only a
            // non-null controller reaches callback.
            if (_obj == null)
            {
                FatalError.LogicError(ErrorCode.AvatarSystem_Generate, null, "コントローラーの読み込みに失敗。" + path);
            }
            else
            {
                controller = _obj;
                if (callback != null)
                {
                    callback(controller);
                }
            }
        };

        //キャッシュ方式のプレビルドコントローラ出力
        RuntimeAnimatorController cache = PreloadManager.GetPreloadedAnimatorController(path);
        // A controller that PreloadManager has already loaded for the same path is used at once,
        // with no load and no yield.
        if (cache != null)
        {
            delegateOnFinished(cache);
        }
        else
        {
            yield return GetStaticMonoBehaviour().StartCoroutine(LoadAssetStatic<RuntimeAnimatorController>(path, isInternal, (obj) => { delegateOnFinished(obj); }, isModal));
        }

        // Waits frame by frame until controller is set, so the frame-rate reset below runs only
        // after a successful load.
        while (controller == null)
        {
            yield return 0;
        }

        Application.targetFrameRate = GlobalDefinition.TARGET_FRAME_RATE_DEFAULT;
    }

    /// <summary>
    /// アニメーションコントローラー取得
    /// </summary>
    /// <param name="type">アニメーションコントローラー種別</param>
    /// <returns>アニメーションコントローラー</returns>
    internal RuntimeAnimatorController LoadController(AvatarControllerType type)
    {
        // Uses this outfit's model type and weapon category.
        return LoadController(type, modelType, weaponCategory);
    }

    /// <summary>
    /// アニメーションコントローラー取得。遅延型。
    /// </summary>
    /// <param name="type">アニメーションコントローラー種別</param>
    /// <returns>アニメーションコントローラー</returns>
    internal IEnumerator LoadController(AvatarControllerType type, Action<RuntimeAnimatorController> callback)
    {
        GetMonoBehaviour();
        yield return mb.StartCoroutine(LoadController(type, modelType, weaponCategory, "", callback,true));
    }

    /// <summary>
    /// アニメーションコントローラー取得。遅延型。
    /// </summary>
    /// <param name="type">アニメーションコントローラー種別</param>
    /// <returns>アニメーションコントローラー</returns>
    internal IEnumerator LoadController(AvatarControllerType type, Action<RuntimeAnimatorController> callback, bool isModal)
    {
        GetMonoBehaviour();
        yield return mb.StartCoroutine(LoadController(type, modelType, weaponCategory,"", callback, isModal));
    }

    internal IEnumerator LoadController(AvatarControllerType type, string exParam, Action<RuntimeAnimatorController> callback, bool isModal)
    {
        // Variant that passes exParam as format argument {4} of the controller path.
        GetMonoBehaviour();
        yield return mb.StartCoroutine(LoadController(type, modelType, weaponCategory, exParam, callback, isModal));
    }

    internal static void ClearCache()
    {
        // Drops the cached asset references and forces a garbage collection. Assets requested
        // afterwards go through the loader again.
        dict.Clear();
        GC.Collect();
    }

    private IEnumerator LoadAsset<T>(string name, bool isInternal, Action<T> callback) where T : class
    {
        // Instance wrapper that runs the static loader on mb with isModal true.
        GetMonoBehaviour();
        yield return mb.StartCoroutine(LoadAssetStatic<T>(name, isInternal, callback));
    }

    private IEnumerator LoadAsset<T>(string name, bool isInternal, Action<T> callback, bool isModal) where T : class
    {
        GetMonoBehaviour();
        yield return mb.StartCoroutine(LoadAssetStatic<T>(name, isInternal, callback, isModal));
    }

    private static IEnumerator LoadAssetStatic<T>(string name, bool isInternal, Action<T> callback, bool isModal) where T : class
    {
        MissionController.debugWatch.checkTime("_______LoadAssetStatic S + " + name);
        T asset = null;

        // path serves as the cache key and also as the base for both the editor path and the pack
        // path.
        string path = AvatarDefinition.ALIAS_NAME_MODELS_EXTERNAL + "/" + name;
        string editorPath = path;
        string packPath = editorPath;

        string fileName = System.IO.Path.GetFileName(path);

        // The extension is appended to the editor path only. Paths containing /Controllers/ get
        // .controller, file names ending in three digits, an underscore and two digits get .png,
        // and everything else gets .fbx. For example, a name ending 012_03 gets .png, while one
        // ending 012_3 gets .fbx.
        string ext = ".fbx";
        if (editorPath.LastIndexOf("/Controllers/") != -1)
        {
            ext = ".controller";
        }
        else
        {
            //拡張子なしマーク(存在確率極めて低いけど)があるときはファイルの拡張子で判定
            Match match = Regex.Match(fileName, "[0-9][0-9][0-9]_[0-9][0-9]$");
            if (match.Success)
            {
                ext = ".png";	//テクスチャのキャッシュ用なので加工しないpngで
            }
        }
        editorPath += ext;
        // fileName is cleared, so the loaders receive null for it.
        fileName = null;

        bool isDebugLog = true;

        // On a cache hit the stored object is cast to T and handed back without yielding. A path
        // cached as null returns null again.
        if (dict.ContainsKey(path))
        {
            T __asset = dict[path] as T;
            MissionController.debugWatch.checkTime("_______LoadAssetStatic E");
            if (callback != null)
            {
                callback(__asset);
            }
        }
        else if (isModal)
        {
            // isModal chooses FunctionalLoad over FunctionalLoadWithNoModal. Both store the result
            // in dict under path, null included, before calling callback.
            yield return GetStaticMonoBehaviour().StartCoroutine(ExternalResourceManager.FunctionalLoad<T>(path, editorPath, packPath, fileName, null,
                (_asset) =>
                {
                    asset = _asset;
                    if (asset == null)
                    {
                        Debug.LogError("AvatarInformation#LoadAssetStatic 指定ファイルが見つかりません。path=" + path + " type=" + typeof(T));
                    }
                    dict.Add(path, asset as UnityEngine.Object);
                    MissionController.debugWatch.checkTime("_______LoadAssetStatic E");
                    callback(asset);
                },
                isInternal, isDebugLog));
        }
        else
        {
            yield return GetStaticMonoBehaviour().StartCoroutine(ExternalResourceManager.FunctionalLoadWithNoModal<T>(path, editorPath, packPath, fileName, null,
                (_asset) =>
                {
                    asset = _asset;
                    if (asset == null)
                    {
                        Debug.LogError("AvatarInformation#LoadAssetStatic 指定ファイルが見つかりません。path=" + path + " type=" + typeof(T));
                    }
                    dict.Add(path, asset as UnityEngine.Object);
                    MissionController.debugWatch.checkTime("_______LoadAssetStatic E");
                    callback(asset);
                },
                isInternal, isDebugLog));
        }

    }

    private static IEnumerator LoadAssetStatic<T>(string name, bool isInternal, Action<T> callback) where T : class
    {
        yield return GetStaticMonoBehaviour().StartCoroutine(LoadAssetStatic<T>(name, isInternal, callback, true));
    }

    /// <summary>
    /// アニメーションコントローラーのパス作成
    /// </summary>
    /// <param name="type">アニメーションコントローラー種別</param>
    /// <param name="modelType">モデルタイプ</param>
    /// <param name="weaponCategory">武器カテゴリ</param>
    /// <returns>パス</returns>
    internal static string MakeControllerPath(AvatarControllerType type, AvatarModelType modelType, WeaponCategory weaponCategory, string exParam)
    {
        // Format arguments are {0} model type number, {1} and {2} fixed 0, {3} weapon label and
        // {4} exParam.
        return string.Format(type.GetAvatarResourceName(), (int)modelType, 0, 0, weaponCategory.GetLabel(), exParam);
    }

    /// <summary>
    /// MonoBehaviour本体取得：コルーチンキック用
    /// </summary>
    internal void GetMonoBehaviour()
    {
        // The coroutine host is the MonoBehaviour on ResidentRoot's instance. Every instance
        // method here that calls mb.StartCoroutine calls this first, so mb is set before use.
        ResidentRoot instance = ResidentRoot.Instance;
        mb = instance.GetComponent<MonoBehaviour>();
    }

    /// <summary>
    /// MonoBehaviour本体取得：コルーチンキック用
    /// </summary>
    internal static MonoBehaviour GetStaticMonoBehaviour()
    {
        // Static counterpart that returns the same host without storing it; the static coroutines
        // use it.
        ResidentRoot instance = ResidentRoot.Instance;
        return instance.GetComponent<MonoBehaviour>();
    }
}
