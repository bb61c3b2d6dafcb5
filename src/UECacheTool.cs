using UnityEngine;

namespace DRABELIA
{
    /// <summary>
    /// Shared UI resources: the one grey Material that greyed images use.
    /// </summary>
    public class UECacheTool
    {
        private static UECacheTool _instance;
        private Material _greyMaterial;

        public static UECacheTool Instance()
        {
            if (_instance == null) _instance = new UECacheTool();
            return _instance;
        }

        public Material getGreyMaterial()
        {
            if (_greyMaterial == null) _greyMaterial = new Material(Shader.Find("UI/UIGrey"));
            return _greyMaterial;
        }
    }
}
