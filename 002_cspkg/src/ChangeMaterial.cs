/*
 * Gives a unit its enemy look by putting enemyMaterial on the MeshRenderer at child path
 * part1/part_color.
 */
using UnityEngine;

public class ChangeMaterial : MonoBehaviour
{
    public Material enemyMaterial;

    public void ChangeToEnemyMateria()
    {
        // If any child or the renderer is missing, the method returns without changing anything.
        Transform part1 = transform.FindChild("part1");
        if (part1 != null)
        {
            Transform partColor = part1.FindChild("part_color");
            if (partColor != null)
            {
                MeshRenderer meshRenderer = partColor.GetComponent<MeshRenderer>();
                if (meshRenderer != null)
                {
                    meshRenderer.material = enemyMaterial;
                }
            }
        }
    }
}
