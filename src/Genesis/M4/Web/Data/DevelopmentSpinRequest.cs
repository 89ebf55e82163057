/*
 * Wraps a SpinRequest together with a Reel array sent alongside it.
 */
using Genesis.M4.BusinessLogic;

namespace Genesis.M4.Web.Data
{
	public class DevelopmentSpinRequest
	{
		public SpinRequest request;

		// key == jsonconvert 실패. 클래스로 pack 해도 X
		// 하위호환성을 위해 Reel[] 타입형식으로 파라미터를 넘기며, key는 직접 정렬하여 사용해주시기 바랍니다.
		public Reel[] matrix;
	}
}
