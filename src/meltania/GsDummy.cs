/*
 * A game state whose enter, leave, update and render overrides all do nothing.
 */
using UnityEngine;

namespace meltania{
	public class GsDummy : IGameState{
		public  GsDummy(){
		}
		
		public override void enter(){
		}
		
		public override void leave(){
		}
		
		public override void update(float _time){
		}
		
		public override void render(){
		}
	};
};
