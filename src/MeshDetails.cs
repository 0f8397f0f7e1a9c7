/*
 * Links one mesh to the filters, renderers and skinned renderers found using it; each list starts
 * empty.
 */
using System.Collections.Generic;
using UnityEngine;


public class MeshDetails
{
    public Mesh _Mesh;
    public List<MeshFilter> FoundInMeshFilters = new List<MeshFilter>();
    public List<MeshRenderer> FoundInMeshRenders = new List<MeshRenderer>();
    public List<SkinnedMeshRenderer> FoundInSkinnedMeshRenderer = new List<SkinnedMeshRenderer>(); 
}
