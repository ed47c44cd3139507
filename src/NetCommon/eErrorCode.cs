namespace NetCommon
{
	public enum eErrorCode 
	{
		/// <summary>
		/// Failure is zero, so an unset code reads as failure, never as success.
		/// </summary>
		eErrorCode_UknowFailed				= 0,		// 알수없는 에러
		eErrorCode_Success					= 1,		// 성공
		eErrorCode_NotExistInfo				= 200,		// 요청한 정보가 존재하지 않을 경우

		eErrorCode_NotEnoughRankingBattleCount	= 210,		// 랭킹전 도전횟수 조건 미달
		eErrorCode_NotRankingEventTime			= 211,		// 랭킹전 시간에 대한 에러
		eErrorCode_AlreadyReceiveReward			= 212,		// 이벤트 보상을 이미 받음.
		eErrorCode_ExistUser					= 213,		// 이미 존재하는 유저.
		eErrorCode_NotFoundUser					= 214,		// 존재하지 않는 유저.
		/// <summary>
		/// Numbering jumps from 214 to 225; 215 to 224 are unassigned here.
		/// </summary>
		eErrorCode_RegistrationPID				= 225,		// PID가 이미 등록되어있음.
		eErrorCode_NotFoundBattleInfo			= 226,		// 배틀 도중 목록에 아이템 정보가 비어있을때..

	}
}
