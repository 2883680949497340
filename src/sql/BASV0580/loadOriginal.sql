delete from w_v0580;
insert into w_v0580 select * from t_uriage
where eig_cd = @eig_cd and syori_ymd between @syori_ymd_fr and @syori_ymd_to and @sir_cd in ('', sir_cd);
