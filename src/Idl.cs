/*
 * Counts seconds while isRunning is set and raises isIdl once the count reaches idlTime. Calling
 * reset restarts the count.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Idl : MonoBehaviour
{
		private const float sleepTime=1f;
		public bool isIdl;

		private int time;

		public bool isRunning;

		public int idlTime=10;

		IEnumerator  Start ()
		{
				while (true) {
						yield return new WaitForSeconds(sleepTime);
						if(isRunning){
							checkIdl();
						}
				}
				
		}
		void checkIdl(){
			time++;
			// The time < 0 test keeps isIdl true if the counter wraps past int.MaxValue.
			if( time >= idlTime || time < 0){
				isIdl=true;
			}else{
				isIdl=false;
			}
		}

		public void reset(){
				time = 0;
				isIdl = false;
		}
	
}
