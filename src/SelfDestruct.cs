using UnityEngine;

public class SelfDestruct : MonoBehaviour {
	public float selfDestructTime;
	
	private Disassemble dis;
	private float timer;
	
	void Start() {
		dis = GetComponent<Disassemble>();
	}
	
	void FixedUpdate() {
		if (selfDestructTime > 0 && dis.GetDisassembleState() == DisassembleState.Disassembled && !dis.IsDragging())
		{
			if (timer == 0)
			{
				timer = Time.time;
			}
			
			if (Time.time - timer > selfDestructTime)
			{
				Destroy(gameObject);
			}
		}
	}
}
