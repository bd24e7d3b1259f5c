<?xml version="1.0" encoding="utf-8"?>
<!-- Conclusion report (small text): the title, whether any verification failed, the failed ones and the work
     ratios of each load case, under the work-ratio heading where their text doesn't already begin with it. Input:
     the XML that AstDocReport.DocumentReport writes. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="text" encoding="utf-8"/>
  <xsl:variable name="nl" select="'&#13;&#10;'"/>

  <xsl:template match="/DocumentReport">
    <xsl:value-of select="Name"/><xsl:value-of select="$nl"/>
    <xsl:if test="normalize-space(SubTitle)">
      <xsl:value-of select="SubTitle"/><xsl:value-of select="$nl"/>
    </xsl:if>
    <xsl:value-of select="$nl"/>
    <xsl:variable name="failed" select="count(//Paragraph[@ParagraphStatus='2'])"/>
    <xsl:value-of select="m_sStatusMsg"/><xsl:text>: </xsl:text>
    <xsl:choose>
      <xsl:when test="$failed &gt; 0">
        <xsl:value-of select="m_sFailedVerifications"/><xsl:text> </xsl:text><xsl:value-of select="$failed"/>
      </xsl:when>
      <xsl:otherwise><xsl:value-of select="m_sNoFailedVerifications"/></xsl:otherwise>
    </xsl:choose>
    <xsl:value-of select="$nl"/>
    <xsl:for-each select="LoadCase">
      <xsl:value-of select="$nl"/>
      <xsl:value-of select="Name"/><xsl:value-of select="$nl"/>
      <xsl:for-each select=".//Paragraph[@ParagraphStatus='2']">
        <xsl:text>  </xsl:text><xsl:value-of select="normalize-space(ancestor::Section[1]/Name)"/>
        <xsl:text>: </xsl:text><xsl:value-of select="normalize-space(Text)"/><xsl:value-of select="$nl"/>
      </xsl:for-each>
      <xsl:for-each select=".//Paragraph[@ParagraphStatus='6']">
        <xsl:text>  </xsl:text><xsl:value-of select="normalize-space(ancestor::Section[1]/Name)"/>
        <xsl:text> - </xsl:text>
        <xsl:if test="not(starts-with(normalize-space(Text), /DocumentReport/m_sWorkRatioMsg))">
          <xsl:value-of select="/DocumentReport/m_sWorkRatioMsg"/><xsl:text>: </xsl:text>
        </xsl:if>
        <xsl:value-of select="normalize-space(Text)"/><xsl:value-of select="$nl"/>
      </xsl:for-each>
    </xsl:for-each>
  </xsl:template>
</xsl:stylesheet>
