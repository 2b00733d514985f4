/*
 * Holds an inspector-assigned list of particle GameObjects; Start, Update and Fire have empty
 * bodies and act on nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Com.Mod.ThumbRun.Misc.Application;


public class ProfileFirework : MonoBehaviour
{
	[SerializeField] private List<GameObject> _fireParticleList;

	private void Start(){}

	private void Update () {
	}


	// 파이어웍 발사
	public void Fire(){}

}
