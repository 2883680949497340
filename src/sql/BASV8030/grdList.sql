select sir_cd, sir_nm from m_sir order by sir_cd;
